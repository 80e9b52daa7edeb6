namespace ComboBoxesWithRIA.Web
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.DomainServices.Client;
    using System.ServiceModel.Web;
    using System.Xml.Serialization;


    /// <summary>
    /// The 'CategoriesDomainContext' domain context.
    /// </summary>
    public sealed partial class CategoriesDomainContext : DomainContext
    {
        #region Extensibility Method Definitions

        /// <summary>
        /// This method is invoked from the constructor once initialization is complete and
        /// can be used for further object setup.
        /// </summary>
        partial void OnCreated();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoriesDomainContext"/> class.
        /// </summary>
        public CategoriesDomainContext() : 
                this(new WebDomainClient<ICategoriesDomainServiceContract>(new System.Uri("ComboBoxesWithRIA-Web-CategoriesDomainService.svc", System.UriKind.Relative)))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoriesDomainContext"/> class.
        /// </summary>
        /// <param name="serviceUri">
        /// Service Uri.
        /// </param>
        public CategoriesDomainContext(System.Uri serviceUri) : 
                this(new WebDomainClient<ICategoriesDomainServiceContract>(serviceUri))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoriesDomainContext"/> class.
        /// </summary>
        /// <param name="domainClient">
        /// A client to be used to access operation composition.
        /// </param>
        public CategoriesDomainContext(DomainClient domainClient) : 
                base(domainClient)
        {
            // OnCreated runs last in every constructor chain, since the other two constructors
            // both delegate here.
            this.OnCreated();
        }
        
        /// <summary>
        /// Gets the set of <see cref="Category"/> entities.
        /// </summary>
        public EntitySet<Category> Categories
        {
            get
            {
                // The set is looked up in the container built by CreateEntityContainer, so it
                // exists only for entity types registered there.
                return this.EntityContainer.GetEntitySet<Category>();
            }
        }
        
        /// <summary>
        /// Gets an instance of <see cref="EntityQuery"/> which can be used to execute 'GetCategories'.
        /// </summary>
        /// <returns>
        /// A new <see cref="EntityQuery"/>.
        /// </returns>
        public EntityQuery<Category> GetCategoriesQuery()
        {
            this.ValidateMethod("GetCategoriesQuery", null);
            // The query takes no parameters, and the server returns every category, top-level and
            // nested alike, in one load.
            return base.CreateQuery<Category>("GetCategories", null, false, true);
        }
        
        /// <summary>
        /// Creates a new instance of the <see cref="EntityContainer"/> for this <see cref="DomainContext"/>.
        /// </summary>
        /// <returns>
        /// An instance of the <see cref="DomainContext.DomainContextEntityContainer"/> type.
        /// </returns>
        protected override EntityContainer CreateEntityContainer()
        {
            return new CategoriesDomainContextEntityContainer();
        }
        
        /// <summary>
        /// The 'CategoriesDomainContextEntityContainer' entity container.
        /// </summary>
        internal sealed class CategoriesDomainContextEntityContainer : EntityContainer
        {

            public CategoriesDomainContextEntityContainer()
            {
                // EntitySetOperations.None makes the set read-only on the client: categories can
                // be loaded and shown, but not added, edited or removed for submit.
                this.CreateEntitySet<Category>(EntitySetOperations.None);
            }
        }
        
        /// <summary>
        /// The <see cref="ICategoriesDomainServiceContract"/> contract.
        /// </summary>
        [ServiceContractAttribute()]
        public interface ICategoriesDomainServiceContract
        {
            
            /// <summary>
            /// Begins an asynchronous invocation of the 'GetCategories' operation.
            /// </summary>
            /// <param name="callback">
            /// Async callback.
            /// </param>
            /// <param name="asyncState">
            /// State.
            /// </param>
            /// <returns>
            /// An <see cref="System.IAsyncResult"/> that represents the asynchronous operation.
            /// </returns>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CategoriesDomainService/GetCategories", ReplyAction="http://tempuri.org/CategoriesDomainService/GetCategoriesResponse")]
            [WebGetAttribute()]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/CategoriesDomainService/GetCategoriesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            System.IAsyncResult BeginGetCategories(System.AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Completes an asynchronous invocation of the 'GetCategories' operation.
            /// </summary>
            /// <param name="result">
            /// The <see cref="System.IAsyncResult"/> returned from a prior call to
            /// BeginGetCategories.
            /// </param>
            /// <returns>
            /// A <see cref="QueryResult{T}"/> containing a queryable collection of
            /// <see cref="Category"/> entities.
            /// </returns>
            QueryResult<Category> EndGetCategories(System.IAsyncResult result);
        }
    }
    
    /// <summary>
    /// The 'Category' entity class.
    /// </summary>
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ComboBoxesWithRIA.Web")]
    public sealed partial class Category : Entity
    {
        
        private int _categoryID;
        
        private EntityRef<Category> _masterCategory;
        
        private Nullable<int> _masterID;
        
        private string _name;
        
        private EntityCollection<Category> _subCategories;
        
        #region Extensibility Method Definitions

        /// <summary>
        /// This method is invoked from the constructor once initialization is complete and
        /// can be used for further object setup.
        /// </summary>
        partial void OnCreated();
        partial void OnMasterIDChanging(Nullable<int> value);
        partial void OnMasterIDChanged();
        partial void OnNameChanging(string value);
        partial void OnNameChanged();

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Category"/> class.
        /// </summary>
        public Category()
        {
            this.OnCreated();
        }
        
        /// <summary>
        /// Gets or sets the 'CategoryID' value.
        /// </summary>
        [KeyAttribute()]
        [RoundtripOriginalAttribute()]
        [DataMemberAttribute()]
        [EditableAttribute(false, AllowInitialValue=true)]
        public int CategoryID
        {
            get
            {
                return this._categoryID;
            }
            set
            {
                if ((this._categoryID != value))
                {
                    this.ValidateProperty("CategoryID", value);
                    this._categoryID = value;
                    this.RaisePropertyChanged("CategoryID");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'MasterCategory' value.
        /// </summary>
        [XmlIgnoreAttribute()]
        [AssociationAttribute("Category_Category", "MasterID", "CategoryID", IsForeignKey=true)]
        public Category MasterCategory
        {
            get
            {
                if ((this._masterCategory == null))
                {
                    // The reference is created lazily, on first access, and resolves its entity by
                    // running FilterMasterCategory over the loaded set.
                    this._masterCategory = new EntityRef<Category>(this, "MasterCategory", this.FilterMasterCategory);
                }
                return this._masterCategory.Entity;
            }
            set
            {
                // The old value is read through the getter so the lazy reference exists before it
                // is cleared below.
                Category oldValue = this.MasterCategory;
                if ((oldValue != value))
                {
                    this.ValidateProperty("MasterCategory", value);
                    if ((oldValue != null))
                    {
                        // The old link is cleared before removal so the detach callback, which
                        // sets MasterCategory to null, finds nothing left to undo.
                        this._masterCategory.Entity = null;
                        oldValue.SubCategories.Remove(this);
                    }
                    if ((value != null))
                    {
                        // The foreign key is set before the reference so FilterSubCategories on
                        // the new master already matches this entity when it is added.
                        this.MasterID = value.CategoryID;
                    }
                    else
                    {
                        // A null master means a top-level category, stored as a null MasterID.
                        this.MasterID = default(Nullable<int>);
                    }
                    this._masterCategory.Entity = value;
                    if ((value != null))
                    {
                        // Adding to the master's collection keeps both ends in sync; the attach
                        // callback sets MasterCategory back to the same value, and the equality
                        // check ends the loop.
                        value.SubCategories.Add(this);
                    }
                    this.RaisePropertyChanged("MasterCategory");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'MasterID' value.
        /// </summary>
        [RoundtripOriginalAttribute()]
        [DataMemberAttribute()]
        public Nullable<int> MasterID
        {
            get
            {
                return this._masterID;
            }
            set
            {
                // Equal values return early, so no change notifications fire and no validation
                // runs.
                if ((this._masterID != value))
                {
                    this.OnMasterIDChanging(value);
                    // Changing/changed notifications bracket the write so the entity can track its
                    // original value for change tracking.
                    this.RaiseDataMemberChanging("MasterID");
                    this.ValidateProperty("MasterID", value);
                    this._masterID = value;
                    this.RaiseDataMemberChanged("MasterID");
                    this.OnMasterIDChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Name' value.
        /// </summary>
        [RequiredAttribute()]
        [DataMemberAttribute()]
        [StringLengthAttribute(50)]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if ((this._name != value))
                {
                    this.OnNameChanging(value);
                    this.RaiseDataMemberChanging("Name");
                    // Validation runs before the field is written, so a null name or one over 50
                    // characters fails without changing the stored value.
                    this.ValidateProperty("Name", value);
                    this._name = value;
                    this.RaiseDataMemberChanged("Name");
                    this.OnNameChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets the 'SubCategories' value.
        /// </summary>
        [XmlIgnoreAttribute()]
        [AssociationAttribute("Category_Category", "CategoryID", "MasterID")]
        public EntityCollection<Category> SubCategories
        {
            get
            {
                if ((this._subCategories == null))
                {
                    this._subCategories = new EntityCollection<Category>(this, "SubCategories", this.FilterSubCategories, this.AttachSubCategories, this.DetachSubCategories);
                }
                return this._subCategories;
            }
        }
        
        /// <summary>
        /// Computes a value from the key fields that uniquely identifies this entity instance.
        /// </summary>
        /// <returns>
        /// An object instance that uniquely identifies this entity instance.
        /// </returns>
        public override object GetIdentity()
        {
            // Identity is the key alone, so two loads of the same CategoryID map to one cached
            // instance.
            return this._categoryID;
        }
        
        /// <summary>
        /// The FilterMasterCategory method.
        /// </summary>
        /// <param name="entity">
        /// The entity to check.
        /// </param>
        /// <returns>
        /// A value indicating whether an entity passes the filter.
        /// </returns>
        private bool FilterMasterCategory(Category entity)
        {
            // The null check keeps a top-level category, whose MasterID is null, from matching any
            // entity.
            return ((entity.CategoryID == this.MasterID) 
                        && (this.MasterID != null));
        }
        
        /// <summary>
        /// The AttachSubCategories method.
        /// </summary>
        /// <param name="entity">
        /// The entity to attach.
        /// </param>
        private void AttachSubCategories(Category entity)
        {
            // Attaching goes through the MasterCategory setter so the child's MasterID and
            // reference are updated together.
            entity.MasterCategory = this;
        }
        
        /// <summary>
        /// The DetachSubCategories method.
        /// </summary>
        /// <param name="entity">
        /// The entity to detach.
        /// </param>
        private void DetachSubCategories(Category entity)
        {
            entity.MasterCategory = null;
        }
        
        /// <summary>
        /// The FilterSubCategories method.
        /// </summary>
        /// <param name="entity">
        /// The entity to check.
        /// </param>
        /// <returns>
        /// A value indicating whether an entity passes the filter.
        /// </returns>
        private bool FilterSubCategories(Category entity)
        {
            // A category appears under this one only if its MasterID equals this CategoryID; for
            // example, a MasterID of 3 lists it under category 3, and this is what fills the
            // second combo box.
            return ((entity.MasterID == this.CategoryID) 
                        && (entity.MasterID != null));
        }
    }
}
