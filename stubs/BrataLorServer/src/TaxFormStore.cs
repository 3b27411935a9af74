// Stand-in for the BrataLor vendor cloud (setting BrataLorUrl; no registry serves it): the e-file submissions it keeps, in memory and as one JSON file each in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using BrataLorServer.Models.V1.Enums;
using BrataLorServer.Models.V1.Requests.TaxForm;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrataLorServer
{
    public class KeptTaxForm
    {
        public string Id { get; set; }
        public DateTime Received { get; set; }
        public EfileStatusType Status { get; set; }
        public TaxFormEfileSendRequest Request { get; set; }
    }

    /// <summary>
    /// A submission is kept as &lt;folder&gt;/&lt;id&gt;.json and read back at start, so a restart keeps it.
    /// </summary>
    public class TaxFormStore
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            Converters = { new StringEnumConverter() }
        };

        private readonly string _folder;
        private readonly Dictionary<string, KeptTaxForm> _taxForms = new Dictionary<string, KeptTaxForm>(StringComparer.OrdinalIgnoreCase);

        public TaxFormStore(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(folder, "*.json"))
            {
                var kept = JsonConvert.DeserializeObject<KeptTaxForm>(File.ReadAllText(file), Settings);
                _taxForms[kept.Id] = kept;
            }
        }

        /// <summary>
        /// Keeps a new submission under a new id. It waits in the queue: no agency is reached from
        /// here, so the status stays Queued.
        /// </summary>
        public KeptTaxForm Add(TaxFormEfileSendRequest request)
        {
            var kept = new KeptTaxForm
            {
                Id = Guid.NewGuid().ToString("N"),
                Received = DateTime.Now,
                Status = EfileStatusType.Queued,
                Request = request
            };

            File.WriteAllText(Path.Combine(_folder, kept.Id + ".json"), JsonConvert.SerializeObject(kept, Settings));
            _taxForms[kept.Id] = kept;
            return kept;
        }

        public KeptTaxForm Find(string id)
        {
            KeptTaxForm kept;
            return _taxForms.TryGetValue(id, out kept) ? kept : null;
        }
    }
}
