// Stand-in for Formo (no registry serves it): app settings read as dynamic members, e.g.
// `config.LogRequest(false)` gives the `LogRequest` setting as a bool, or false when it is missing.
using System;
using System.Configuration;
using System.Dynamic;
using System.Globalization;

namespace Formo
{
    public class Configuration : DynamicObject
    {
        /// <summary>
        /// The member name is the setting's key; the argument is the value to give when the key is
        /// missing, and its type is the type the setting is converted to.
        /// </summary>
        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            var value = ConfigurationManager.AppSettings[binder.Name];
            var defaultValue = args[0];

            result = value == null
                         ? defaultValue
                         : Convert.ChangeType(value, defaultValue.GetType(), CultureInfo.InvariantCulture);
            return true;
        }
    }
}
