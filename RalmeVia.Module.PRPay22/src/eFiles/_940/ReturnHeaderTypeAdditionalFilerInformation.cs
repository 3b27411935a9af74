/*
 * Wraps one optional TrustedCustomerGrp child inside the header's AdditionalFilerInformation
 * element. When TrustedCustomerGrp is null, the serializer still writes this element, empty, as
 * long as the wrapper itself is non-null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles;

[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
public class ReturnHeaderTypeAdditionalFilerInformation
{
    private ReturnHeaderTypeAdditionalFilerInformationTrustedCustomerGrp trustedCustomerGrpField;

    public ReturnHeaderTypeAdditionalFilerInformationTrustedCustomerGrp TrustedCustomerGrp
    {
        get
        {
            return this.trustedCustomerGrpField;
        }
        set
        {
            this.trustedCustomerGrpField = value;
        }
    }
}
