namespace RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.XmlType(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public enum FulltextIndexItemType {
        
        /// <remarks/>
        Object,
        
        /// <remarks/>
        File,
        
        /// <remarks/>
        FileVersion,
    }
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.XmlType(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public enum FulltextIndexFieldType {
        
        /// <remarks/>
        Name,
        
        /// <remarks/>
        Description,
        
        /// <remarks/>
        TypeDisplayName,
        
        /// <remarks/>
        CreatedBy,
        
        /// <remarks/>
        ChangedBy,
        
        /// <remarks/>
        FolderName,
        
        /// <remarks/>
        FileName,
        
        /// <remarks/>
        Attribute,
    }
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.XmlType(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public enum FulltextAuthorizationTarget {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Object,
        
        /// <remarks/>
        Folder,
        
        /// <remarks/>
        Both,
    }
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.XmlType(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public enum ServiceErrorCategory {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        NotAuthenticated,
        
        /// <remarks/>
        NotAuthorized,
        
        /// <remarks/>
        Other,
    }

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.XmlType(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public enum FulltextIndexTaskType {
        
        /// <remarks/>
        Update,
        
        /// <remarks/>
        Delete,
    }
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.XmlType(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public enum RelDirection {
        
        /// <remarks/>
        Forward,
        
        /// <remarks/>
        Reverse,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void FulltextSearchCompletedEventHandler(object sender, FulltextSearchCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void FulltextSubmitIndexTasksCompletedEventHandler(object sender, FulltextSubmitIndexTasksCompletedEventArgs e);
}
