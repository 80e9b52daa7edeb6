// Stand-in for WCF RIA Services on the client (System.ServiceModel.DomainServices.Client), which
// no registry serves: entities, their sets and container, and their associations.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RoundtripOriginalAttribute : Attribute
    {
    }

    public enum EntitySetOperations
    {
        None
    }

    [DataContract]
    public abstract class Entity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The set this entity was loaded into, whose container its associations search.
        /// </summary>
        internal EntitySet EntitySet { get; set; }

        public abstract object GetIdentity();

        /// <summary>
        /// Applies the property's DataAnnotations to the value, throwing ValidationException.
        /// </summary>
        protected void ValidateProperty(string propertyName, object value)
        {
            Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Keeps no original value: every set here is read-only, so there is nothing to submit.
        /// </summary>
        protected void RaiseDataMemberChanging(string propertyName)
        {
        }

        protected void RaiseDataMemberChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }

    public class EntitySet : IEnumerable
    {
        internal readonly List<Entity> Entities = new List<Entity>();

        internal EntityContainer Container { get; set; }

        /// <summary>
        /// Adds the entities that are new by identity and answers each with the instance held.
        /// </summary>
        internal List<Entity> Load(IEnumerable<Entity> entities)
        {
            var loaded = new List<Entity>();
            foreach (Entity entity in entities)
            {
                Entity held = this.Entities.FirstOrDefault(e => Equals(e.GetIdentity(), entity.GetIdentity()));
                if (held == null)
                {
                    held = entity;
                    held.EntitySet = this;
                    this.Entities.Add(held);
                }
                loaded.Add(held);
            }
            return loaded;
        }

        public IEnumerator GetEnumerator()
        {
            return this.Entities.GetEnumerator();
        }
    }

    public sealed class EntitySet<TEntity> : EntitySet, IEnumerable<TEntity> where TEntity : Entity
    {
        IEnumerator<TEntity> IEnumerable<TEntity>.GetEnumerator()
        {
            return this.Entities.Cast<TEntity>().GetEnumerator();
        }
    }

    public abstract class EntityContainer
    {
        private readonly Dictionary<Type, EntitySet> sets = new Dictionary<Type, EntitySet>();

        /// <summary>
        /// Ignores supportedOperations, whose enum here holds only None; the library's
        /// EntitySetOperations also has Add, Edit, Remove and All, and its sets refuse any
        /// operation not granted.
        /// </summary>
        protected void CreateEntitySet<TEntity>(EntitySetOperations supportedOperations) where TEntity : Entity
        {
            this.sets[typeof(TEntity)] = new EntitySet<TEntity> { Container = this };
        }

        public EntitySet<TEntity> GetEntitySet<TEntity>() where TEntity : Entity
        {
            return (EntitySet<TEntity>)this.GetEntitySet(typeof(TEntity));
        }

        internal EntitySet GetEntitySet(Type entityType)
        {
            return this.sets[entityType];
        }
    }

    /// <summary>
    /// The entities loaded into the parent's container that pass the filter.
    /// </summary>
    public sealed class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> filter;
        private readonly Action<TEntity> attach;
        private readonly Action<TEntity> detach;

        /// <summary>
        /// Ignores memberName and raises no CollectionChanged, unlike the library's
        /// EntityCollection, so a bound control sees entities loaded later only if it enumerates
        /// again.
        /// </summary>
        public EntityCollection(Entity parent, string memberName, Func<TEntity, bool> entityPredicate, Action<TEntity> attachAction, Action<TEntity> detachAction)
        {
            this.parent = parent;
            this.filter = entityPredicate;
            this.attach = attachAction;
            this.detach = detachAction;
        }

        public void Add(TEntity entity)
        {
            this.attach(entity);
        }

        public void Remove(TEntity entity)
        {
            this.detach(entity);
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            IEnumerable<TEntity> loaded = this.parent.EntitySet == null ? (IEnumerable<TEntity>)new TEntity[0] : this.parent.EntitySet.Container.GetEntitySet<TEntity>();
            return loaded.Where(this.filter).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// The entity that was set, or until one is, the loaded entity that passes the filter.
    /// </summary>
    public sealed class EntityRef<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> filter;
        private TEntity entity;
        private bool isSet;

        public EntityRef(Entity parent, string memberName, Func<TEntity, bool> entityPredicate)
        {
            this.parent = parent;
            this.filter = entityPredicate;
        }

        public TEntity Entity
        {
            get
            {
                if (this.isSet || this.parent.EntitySet == null)
                {
                    return this.entity;
                }
                return this.parent.EntitySet.Container.GetEntitySet<TEntity>().FirstOrDefault(this.filter);
            }
            set
            {
                this.entity = value;
                this.isSet = true;
            }
        }
    }
}
