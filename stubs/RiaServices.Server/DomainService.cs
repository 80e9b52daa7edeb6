// Stand-in for WCF RIA Services on the server (System.ServiceModel.DomainServices.Server and
// .EntityFramework), which no registry serves: the members that the site's domain service calls.
namespace System.ServiceModel.DomainServices.Server
{
    /// <summary>
    /// Marks a domain service that DomainServiceHttpModule exposes to clients.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }

    /// <summary>
    /// The base of every domain service; a service lives for one request and is then disposed.
    /// </summary>
    public abstract class DomainService : IDisposable
    {
        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace System.ServiceModel.DomainServices.EntityFramework
{
    using System.Data.Entity.Core.Objects;
    using System.ServiceModel.DomainServices.Server;

    /// <summary>
    /// A domain service over an Entity Framework ObjectContext.
    /// </summary>
    public abstract class LinqToEntitiesDomainService<TContext> : DomainService
        where TContext : ObjectContext, new()
    {
        private TContext objectContext;

        /// <summary>
        /// Created on first use, so a service whose query never runs opens no connection.
        /// </summary>
        protected TContext ObjectContext
        {
            get
            {
                if (this.objectContext == null)
                {
                    this.objectContext = new TContext();
                }
                return this.objectContext;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.objectContext != null)
            {
                this.objectContext.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
