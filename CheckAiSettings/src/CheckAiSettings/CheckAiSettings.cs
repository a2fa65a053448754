using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CheckAiSettings
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/CheckAiSettings.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/CheckAiSettings.xsd", IsNullable=false)]
    public class CheckAiSettingsXSD
    {

        private string titleURLField;

        private string processURLField;

        private string processURL2Field;

        private string resultURLField;

        private string processLengthField;

        private string serialPortField;

        private string bitSecField;

        private string dataBitField;

        private string parityField;

        private string stopBitField;

        private UseYN usePort1Field;

        private UseYN usePort2Field;

        private UseYN usePort3Field;

        private UseYN usePort4Field;

        private UseYN usePort5Field;

        private UseYN usePort6Field;

        private UseYN usePort7Field;

        private UseYN usePort8Field;

        private UrlList[] urlListField;

        public string TitleURL
        {
            get
            {
                return this.titleURLField;
            }
            set
            {
                this.titleURLField = value;
            }
        }

        public string ProcessURL
        {
            get
            {
                return this.processURLField;
            }
            set
            {
                this.processURLField = value;
            }
        }

        public string ProcessURL2
        {
            get
            {
                return this.processURL2Field;
            }
            set
            {
                this.processURL2Field = value;
            }
        }

        public string ResultURL
        {
            get
            {
                return this.resultURLField;
            }
            set
            {
                this.resultURLField = value;
            }
        }

        public string ProcessLength
        {
            get
            {
                return this.processLengthField;
            }
            set
            {
                this.processLengthField = value;
            }
        }

        public string SerialPort
        {
            get
            {
                return this.serialPortField;
            }
            set
            {
                this.serialPortField = value;
            }
        }

        public string BitSec
        {
            get
            {
                return this.bitSecField;
            }
            set
            {
                this.bitSecField = value;
            }
        }

        public string DataBit
        {
            get
            {
                return this.dataBitField;
            }
            set
            {
                this.dataBitField = value;
            }
        }

        public string Parity
        {
            get
            {
                return this.parityField;
            }
            set
            {
                this.parityField = value;
            }
        }

        public string StopBit
        {
            get
            {
                return this.stopBitField;
            }
            set
            {
                this.stopBitField = value;
            }
        }

        public UseYN UsePort1
        {
            get
            {
                return this.usePort1Field;
            }
            set
            {
                this.usePort1Field = value;
            }
        }

        public UseYN UsePort2
        {
            get
            {
                return this.usePort2Field;
            }
            set
            {
                this.usePort2Field = value;
            }
        }

        public UseYN UsePort3
        {
            get
            {
                return this.usePort3Field;
            }
            set
            {
                this.usePort3Field = value;
            }
        }

        public UseYN UsePort4
        {
            get
            {
                return this.usePort4Field;
            }
            set
            {
                this.usePort4Field = value;
            }
        }

        public UseYN UsePort5
        {
            get
            {
                return this.usePort5Field;
            }
            set
            {
                this.usePort5Field = value;
            }
        }

        public UseYN UsePort6
        {
            get
            {
                return this.usePort6Field;
            }
            set
            {
                this.usePort6Field = value;
            }
        }

        public UseYN UsePort7
        {
            get
            {
                return this.usePort7Field;
            }
            set
            {
                this.usePort7Field = value;
            }
        }

        public UseYN UsePort8
        {
            get
            {
                return this.usePort8Field;
            }
            set
            {
                this.usePort8Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UrlList")]
        public UrlList[] UrlList
        {
            get
            {
                return this.urlListField;
            }
            set
            {
                this.urlListField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/CheckAiSettings.xsd")]
    public class UrlList
    {

        private string lTitleField;

        private string lProcessURLField;

        private string lProcessURL2Field;

        private string lResultURLField;

        public string lTitle
        {
            get
            {
                return this.lTitleField;
            }
            set
            {
                this.lTitleField = value;
            }
        }

        public string lProcessURL
        {
            get
            {
                return this.lProcessURLField;
            }
            set
            {
                this.lProcessURLField = value;
            }
        }

        public string lProcessURL2
        {
            get
            {
                return this.lProcessURL2Field;
            }
            set
            {
                this.lProcessURL2Field = value;
            }
        }

        public string lResultURL
        {
            get
            {
                return this.lResultURLField;
            }
            set
            {
                this.lResultURLField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/CheckAiSettings.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/CheckAiSettings.xsd", IsNullable=false)]
    public class NewDataSet
    {

        private CheckAiSettingsXSD[] itemsField;

        [System.Xml.Serialization.XmlElementAttribute("CheckAiSettingsXSD")]
        public CheckAiSettingsXSD[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }
}
