/*
 * Maps a self-referencing category table to an Entity Framework object context and entity, and
 * exposes it to the client through a RIA domain service. CategoriesDomainService gets a
 * CategoriesDBEntities from its base class and returns the Categories set as an unexecuted query.
 * Each Category holds a key, a required name and an optional MasterID. One self relation,
 * FK_Categories_Categories, gives a Category both its SubCategories collection and its
 * MasterCategory reference. The context creates the Categories set on first access and reuses it,
 * and every constructor turns on lazy loading so that navigation properties fetch related rows
 * when read.
 */
[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmSchemaAttribute()]
[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipAttribute("CategoriesDBModel", "FK_Categories_Categories", "Categories", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(ComboBoxesWithRIA.Web.Category), "Categories1", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.Many, typeof(ComboBoxesWithRIA.Web.Category), true)]
namespace ComboBoxesWithRIA.Web
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.ServiceModel.DomainServices.EntityFramework;
    using System.ServiceModel.DomainServices.Hosting;
    using System.ServiceModel.DomainServices.Server;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class CategoriesDBEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new CategoriesDBEntities object using the connection string found in the 'CategoriesDBEntities' section of the application configuration file.
        /// </summary>
        public CategoriesDBEntities() : 
                base("name=CategoriesDBEntities", "CategoriesDBEntities")
        {
            // With lazy loading on, reading SubCategories or MasterCategory queries the database
            // on demand instead of giving an empty collection or null for rows that were not
            // loaded.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new CategoriesDBEntities object.
        /// </summary>
        public CategoriesDBEntities(string connectionString) : 
                base(connectionString, "CategoriesDBEntities")
        {
            // Lazy loading is set in every constructor, so contexts built from a connection string
            // or an open connection load related rows the same way.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new CategoriesDBEntities object.
        /// </summary>
        public CategoriesDBEntities(EntityConnection connection) : 
                base(connection, "CategoriesDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
        #region ObjectSet Properties
        /// <summary>
        /// This field stays null until the Categories getter first runs, and it then holds the one
        /// ObjectSet this context hands out.
        /// </summary>
        private ObjectSet<Category> _Categories;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Category> Categories
        {
            get
            {
                // The set is built only on the first read, so later reads return the same instance
                // and its tracked entities.
                if ((this._Categories == null))
                {
                    this._Categories = base.CreateObjectSet<Category>("Categories");
                }
                return this._Categories;
            }
        }
        #endregion
    
        #region AddTo Methods
        /// <summary>
        /// Deprecated Method for adding a new object to the Categories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToCategories(Category category)
        {
            // Adding the object only marks it for insertion under the Categories entity set, and
            // the row is written when SaveChanges runs on this context.
            base.AddObject("Categories", category);
        }
        #endregion
    
    }
    #region Entities
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="CategoriesDBModel", Name="Category")]
    [MetadataType(typeof(Category.CategoryMetadata))]
    public class Category : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Category object.
        /// </summary>
        /// <param name="categoryID">Initial value of CategoryID.</param>
        /// <param name="name">Initial value of Name.</param>
        public static Category CreateCategory(int categoryID, string name)
        {
            // Only the two non-nullable properties are set, so MasterID stays null and no related
            // categories are attached.
            Category category = new Category();
            category.CategoryID = categoryID;
            category.Name = name;
            return category;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int CategoryID
        {
            get
            {
                return this._CategoryID;
            }
            set
            {
                // Change notifications are raised only when the key actually changes, while the
                // Name and MasterID setters report a change on every assignment.
                if ((this._CategoryID != value))
                {
                    this.ReportPropertyChanging("CategoryID");
                    this._CategoryID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("CategoryID");
                }
            }
        }
        private int _CategoryID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // Passing false makes SetValidValue reject null, so assigning a null Name throws
                // instead of storing it.
                this._Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> MasterID
        {
            get
            {
                return this._MasterID;
            }
            set
            {
                this.ReportPropertyChanging("MasterID");
                this._MasterID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MasterID");
            }
        }
        /// <summary>
        /// Nullable backing field, so a category may carry no MasterID value, which is how
        /// CreateCategory leaves it.
        /// </summary>
        private Nullable<int> _MasterID;

        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationProperty("CategoriesDBModel", "FK_Categories_Categories", "Categories1")]
        public EntityCollection<Category> SubCategories
        {
            get
            {
                // Returns the collection at the Categories1 end of the self relation, kept by this
                // entity's relationship manager rather than a field.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Category>("CategoriesDBModel.FK_Categories_Categories", "Categories1");
            }
            set
            {
                // A null assignment is ignored, and a non-null one initializes the related
                // collection, as serializers do when they rebuild an entity.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Category>("CategoriesDBModel.FK_Categories_Categories", "Categories1", value);
                }
            }
        }
    
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationProperty("CategoriesDBModel", "FK_Categories_Categories", "Categories")]
        public Category MasterCategory
        {
            get
            {
                // Reads the Value of the reference at the Categories end, so with lazy loading on,
                // the first read may run a query, and the result is null when no related row
                // exists.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("CategoriesDBModel.FK_Categories_Categories", "Categories").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("CategoriesDBModel.FK_Categories_Categories", "Categories").Value = value;
            }
        }

        /// <summary>
        /// Hidden from designers, this exposes the raw EntityReference so callers can call Load or
        /// read its key without loading the related category.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Category> MasterCategoryReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("CategoriesDBModel.FK_Categories_Categories", "Categories");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Category>("CategoriesDBModel.FK_Categories_Categories", "Categories", value);
                }
            }
        }
        #endregion
        #region Metadata

        /// <summary>
        /// Buddy class named by the MetadataType attribute on Category, and its properties mirror
        /// Category's so that data annotations placed here apply to the matching entity members.
        /// </summary>
        internal sealed class CategoryMetadata
        {
            #region Primitive Properties
    
            public int CategoryID { get; set; }

            public string Name { get; set; }

            public Nullable<int> MasterID { get; set; }
            #endregion

            #region Navigation Properties
    
            public EntityCollection<Category> SubCategories { get; set; }
    
            public Category MasterCategory { get; set; }
            #endregion

            /// <summary>
            /// The private constructor stops instances from being created, because only the type
            /// and its member shapes are read.
            /// </summary>
            private CategoryMetadata() {}
        }
        #endregion
    }
    
    #endregion

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EnableClientAccessAttribute()]
    public class CategoriesDomainService : LinqToEntitiesDomainService<CategoriesDBEntities>
    {
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public IQueryable<Category> GetCategories()
        {
            // Returns the object set as a query without running it, so the domain service can add
            // the client's query options before it executes against the database.
            return this.ObjectContext.Categories;
        }
    }
}
