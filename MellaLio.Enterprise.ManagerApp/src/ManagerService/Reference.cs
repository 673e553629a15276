/*
 * Defines serializable data-contract classes that carry entity keys and entity-reference ends
 * between this app and a service, using the contract names and namespaces in their DataContract
 * attributes. EntityKey holds a container name, a set name and an array of EntityKeyMember
 * key/value pairs. EntityReference derives from RelatedEnd and points at one EntityKey, and
 * EntityReferenceOfClientkbZSYDf5 adds nothing to EntityReference. Each class keeps members it
 * does not recognise in an ExtensionDataObject, so they are written back out on a round trip.
 * Property setters raise PropertyChanged only when the new value is a different object reference
 * from the stored one.
 */
namespace MellaLio.Enterprise.ManagerApp.ManagerService {
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EntityKey", Namespace="http://schemas.datacontract.org/2004/07/System.Data", IsReference=true)]
    [global::System.SerializableAttribute()]
    public partial class EntityKey : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Marked NonSerialized, so binary serialization skips it. The data contract serializer
        /// fills and reads it through the ExtensionData property instead.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets binary deserialization accept a stream that lacks this field, which
        /// then stays null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityContainerNameField;
        
        /// <summary>
        /// Null until set or deserialized. Each element is one key name with its value, and an
        /// entity with a composite key has several elements.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private EntityKeyMember[] EntityKeyValuesField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntitySetNameField;
        
        /// <summary>
        /// Hidden from property grids by Browsable(false). Its setter raises no PropertyChanged,
        /// unlike the data-member properties below.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EntityContainerName {
            get {
                return this.EntityContainerNameField;
            }
            set {
                // The check compares references, not text. Assigning the same string instance does
                // nothing. Assigning a separate string with equal characters still stores it and
                // raises the event.
                if ((object.ReferenceEquals(this.EntityContainerNameField, value) != true)) {
                    this.EntityContainerNameField = value;
                    this.RaisePropertyChanged("EntityContainerName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EntityKeyMember[] EntityKeyValues {
            get {
                return this.EntityKeyValuesField;
            }
            set {
                // Only assigning a new array raises the event. Changing elements inside the
                // current array leaves the reference unchanged, so no notification fires.
                if ((object.ReferenceEquals(this.EntityKeyValuesField, value) != true)) {
                    this.EntityKeyValuesField = value;
                    this.RaisePropertyChanged("EntityKeyValues");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EntitySetName {
            get {
                return this.EntitySetNameField;
            }
            set {
                // Same reference-based change test as the other setters: a null-to-null assignment
                // is skipped, and any new instance triggers a notification.
                if ((object.ReferenceEquals(this.EntitySetNameField, value) != true)) {
                    this.EntitySetNameField = value;
                    this.RaisePropertyChanged("EntitySetName");
                }
            }
        }
        
        /// <summary>
        /// Subscribers receive the property name as text, for example "EntitySetName". A handler
        /// that matches on names must use these exact strings.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local first means that a subscriber removed on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    // Value is typed as object, so the data contract serializer needs these KnownType entries to
    // recognise which concrete types may appear in it. A runtime type not made known here or in
    // some other way makes serialization or deserialization of that member fail.
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EntityKeyMember", Namespace="http://schemas.datacontract.org/2004/07/System.Data")]
    [global::System.SerializableAttribute()]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(Client))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.Rules.UserGroupRule))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.Rules.DefaultRule))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.Rules.RuleHolder))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.AD.ADUser))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.AD.ADGroup))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.AD.ADComputer))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.AD.ADComputer[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.PowerConfiguration))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.PingData[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.PingData))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.PowerStatus))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Server.ClientMonitorMethod))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::MellaLio.Common.PowerSchedule))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(Client[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityKeyMember[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientAccess))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientPing[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientPing))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientProperty[]))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientProperty))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityObject))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(StructuralObject))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityReferenceOfClientkbZSYDf5))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityReference))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(RelatedEnd))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityKey))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientAccess[]))]
    public partial class EntityKeyMember : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        // Same role as the extension data in EntityKey: it holds unrecognised members from
        // incoming data so they can be sent back unchanged.
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        // The name of one key property. It pairs with Value, and an EntityKey carries one such
        // pair per key column.
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyField;
        
        // Holds any of the known types, including arrays and entity objects, so callers must cast
        // after checking the runtime type.
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private object ValueField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                // Reference comparison again, so an equal but separately built key string still
                // raises the event.
                if ((object.ReferenceEquals(this.KeyField, value) != true)) {
                    this.KeyField = value;
                    this.RaisePropertyChanged("Key");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public object Value {
            get {
                return this.ValueField;
            }
            set {
                // For value types this compares boxes, not values. Setting Value = 5 twice boxes
                // the int into two separate objects, ReferenceEquals returns false, and the event
                // fires both times.
                if ((object.ReferenceEquals(this.ValueField, value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        // Called only by this class's own setters. EntityKeyMember has no base class that supplies
        // notification.
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RelatedEnd", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Objects.DataClasses")]
    [global::System.SerializableAttribute()]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityReference))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityReferenceOfClientkbZSYDf5))]
    public partial class RelatedEnd : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// RelatedEnd declares no data members of its own. It supplies the extension data and
        /// notification plumbing that EntityReference and its subclass inherit.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Inherited by EntityReference and EntityReferenceOfClientkbZSYDf5, so unknown members of
        /// those contracts also land here.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// One event serves the whole hierarchy: subscribers to an EntityReference hear its
        /// EntityKey changes through this declaration.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so derived classes can raise the event. EntityReference.EntityKey's setter
        /// calls it, because a derived class cannot invoke the base event directly.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EntityReference", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Objects.DataClasses")]
    [global::System.SerializableAttribute()]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityReferenceOfClientkbZSYDf5))]
    public partial class EntityReference : RelatedEnd {
        
        /// <summary>
        /// EntityKey is declared with IsReference=true. Several references sharing one EntityKey
        /// instance therefore serialize it once and deserialize back to a single shared instance.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private EntityKey EntityKeyField;
        
        /// <summary>
        /// Null means the reference carries no key. Readers should check for null before using
        /// EntityKeyValues.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EntityKey EntityKey {
            get {
                return this.EntityKeyField;
            }
            set {
                // A new EntityKey instance raises "EntityKey" even if its contents match the old
                // one. Editing fields of the current key raises only that key's own events, not
                // this one.
                if ((object.ReferenceEquals(this.EntityKeyField, value) != true)) {
                    this.EntityKeyField = value;
                    this.RaisePropertyChanged("EntityKey");
                }
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EntityReferenceOfClientkbZSYDf5", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Objects.DataClasses")]
    [global::System.SerializableAttribute()]
    public partial class EntityReferenceOfClientkbZSYDf5 : EntityReference {
    }
}
