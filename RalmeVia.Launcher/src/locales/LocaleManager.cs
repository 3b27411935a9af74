/*
 * Loads UI strings for a chosen locale from JSON files embedded in the assembly and serves them by
 * label id. ChangeLocale swaps the active dictionary and then raises LocaleChanged so listeners
 * can refresh with the new strings. The constructor goes through the same path before anyone can
 * have subscribed, so that first event reaches no handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace RalmeVia.Launcher.locales
{
    public class LocaleChangedEventArgs
    {
        public AvailableLocales Locale { get; set; }
    }

    public class LocaleManager
    {
        private Dictionary<string, string> _languageStrings;
        public AvailableLocales CurrentLocale { get; private set; }

        public event EventHandler<LocaleChangedEventArgs> LocaleChanged;

        public LocaleManager(AvailableLocales locale)
        {
            CurrentLocale = locale;
            ChangeLocale(locale);
        }

        /// <summary>
        /// Any lookup error, including a missing key or a null id, returns null instead of
        /// throwing, so callers must handle null.
        /// </summary>
        public string GetString(string labelId)
        {
            try
            {
                return _languageStrings[labelId];
            }
            catch (Exception)
            {
                return null;
            }
        }
        
        private Dictionary<string, string> LoadLanguage(AvailableLocales locale)
        {
            string path = "RalmeVia.Launcher.locales.locale-{0}.json";

            // English maps to en_US; Spanish and any other value fall to es_PR, so an unlisted
            // locale gets the Spanish strings.
            switch(locale)
            {
                case AvailableLocales.English:
                    path = string.Format(path, "en_US");
                    break;
                case AvailableLocales.Spanish:
                default:
                    path = string.Format(path, "es_PR");
                    break;
            }

            string result = null;

            // The result is a manifest resource name such as
            // RalmeVia.Launcher.locales.locale-en_US.json. If no such resource exists, the stream
            // is null and StreamReader throws.
            using(Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
            {
                using(StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            // The JSON must be a flat object mapping string keys to string values.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(result);
        }

        public void ChangeLocale(AvailableLocales locale)
        {
            CurrentLocale = locale;
            // The strings are replaced before the event fires, so handlers that call GetString
            // already see the new language.
            _languageStrings = LoadLanguage(locale);
            OnLocaleChanged(new LocaleChangedEventArgs { Locale = CurrentLocale });
        }

        protected virtual void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            // Copying the delegate first means an unsubscribe on another thread, between the check
            // and the call, cannot turn it null.
            EventHandler<LocaleChangedEventArgs> handler = LocaleChanged;
            if(handler != null)
            {
                handler(this, e);
            }
        }
    }
}
