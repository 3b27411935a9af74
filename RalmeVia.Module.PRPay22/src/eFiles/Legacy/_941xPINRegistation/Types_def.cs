using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation {

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
public class OriginAcknowledgementType {
    
    private string originIdField;
    
    private System.DateTime originTimestampField;
    
    private StatusType originStatusField;
    
    private Errors errorsField;
    
    private ItemAcknowledgementType[] itemAcknowledgementField;

    public string OriginId {
        get {
            return this.originIdField;
        }
        set {
            this.originIdField = value;
        }
    }
    
    public System.DateTime OriginTimestamp {
        get {
            return this.originTimestampField;
        }
        set {
            this.originTimestampField = value;
        }
    }
    
    public StatusType OriginStatus {
        get {
            return this.originStatusField;
        }
        set {
            this.originStatusField = value;
        }
    }
    
    public Errors Errors {
        get {
            return this.errorsField;
        }
        set {
            this.errorsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ItemAcknowledgement")]
    public ItemAcknowledgementType[] ItemAcknowledgement {
        get {
            return this.itemAcknowledgementField;
        }
        set {
            this.itemAcknowledgementField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
public class TransmissionAcknowledgementType {
    
    private string transmissionIdField;
    
    private System.DateTime transmissionTimestampField;
    
    private StatusType transmissionStatusField;
    
    private TransmissionAcknowledgementTypeProcessType processTypeField;

    private OriginAcknowledgementType[] originAcknowledgementField;

    private bool processTypeFieldSpecified;
    
    private Errors errorsField;
    
    public string TransmissionId {
        get {
            return this.transmissionIdField;
        }
        set {
            this.transmissionIdField = value;
        }
    }
    
    public System.DateTime TransmissionTimestamp {
        get {
            return this.transmissionTimestampField;
        }
        set {
            this.transmissionTimestampField = value;
        }
    }
    
    public StatusType TransmissionStatus {
        get {
            return this.transmissionStatusField;
        }
        set {
            this.transmissionStatusField = value;
        }
    }
    
    public TransmissionAcknowledgementTypeProcessType ProcessType {
        get {
            return this.processTypeField;
        }
        set {
            this.processTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ProcessTypeSpecified {
        get {
            return this.processTypeFieldSpecified;
        }
        set {
            this.processTypeFieldSpecified = value;
        }
    }
    
    public Errors Errors {
        get {
            return this.errorsField;
        }
        set {
            this.errorsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("OriginAcknowledgement")]
    public OriginAcknowledgementType[] OriginAcknowledgement {
        get {
            return this.originAcknowledgementField;
        }
        set {
            this.originAcknowledgementField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
[System.Xml.Serialization.XmlRootAttribute("OriginHeader", Namespace="http://www.irs.gov/efile", IsNullable=false)]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(ReturnOriginHeaderType))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(PINRegistrationOriginHeaderType))]
public class OriginHeaderType {
    
    private string originIdField;
    
    private System.DateTime timestampField;
    
    private OriginHeaderTypeOriginManifest originManifestField;

    public string OriginId {
        get {
            return this.originIdField;
        }
        set {
            this.originIdField = value;
        }
    }
    
    public System.DateTime Timestamp {
        get {
            return this.timestampField;
        }
        set {
            this.timestampField = value;
        }
    }
    
    public OriginHeaderTypeOriginManifest OriginManifest {
        get {
            return this.originManifestField;
        }
        set {
            this.originManifestField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
[System.Xml.Serialization.XmlRootAttribute("ReturnOriginHeader", Namespace="http://www.irs.gov/efile", IsNullable=false)]
public class ReturnOriginHeaderType : OriginHeaderType {
    
    private ReturnOriginHeaderTypeOriginator originatorField;
    
    private ReturnOriginHeaderTypeReportingAgentSignature reportingAgentSignatureField;
    
    private string iSPNumberField;

    public ReturnOriginHeaderTypeOriginator Originator {
        get {
            return this.originatorField;
        }
        set {
            this.originatorField = value;
        }
    }

    public ReturnOriginHeaderTypeReportingAgentSignature ReportingAgentSignature {
        get {
            return this.reportingAgentSignatureField;
        }
        set {
            this.reportingAgentSignatureField = value;
        }
    }

    public string ISPNumber {
        get {
            return this.iSPNumberField;
        }
        set {
            this.iSPNumberField = value;
        }
    }
}
}
