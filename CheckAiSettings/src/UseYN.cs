#pragma warning disable 1591

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/CheckAiSettings.xsd")]
public enum UseYN {
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("Yes")]
    Use,
    
    /// <remarks/>
    No,
}

#pragma warning restore 1591
