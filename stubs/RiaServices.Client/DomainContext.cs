// Stand-in for WCF RIA Services on the client (System.ServiceModel.DomainServices.Client and its
// ApplicationServices), which no registry serves: domain contexts, their queries and loads, and
// the domain client that fetches a query over HTTP.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Windows;

    public abstract class DomainContext
    {
        private readonly DomainClient domainClient;
        private EntityContainer entityContainer;

        protected DomainContext(DomainClient domainClient)
        {
            this.domainClient = domainClient;
        }

        public EntityContainer EntityContainer
        {
            get
            {
                if (this.entityContainer == null)
                {
                    this.entityContainer = this.CreateEntityContainer();
                }
                return this.entityContainer;
            }
        }

        protected abstract EntityContainer CreateEntityContainer();

        /// <summary>
        /// Would validate the query's parameters; the queries here take none.
        /// </summary>
        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
        }

        protected EntityQuery<TEntity> CreateQuery<TEntity>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where TEntity : Entity
        {
            return new EntityQuery<TEntity> { QueryName = queryName };
        }

        /// <summary>
        /// Runs the query through the dispatcher, merges the entities into their set and calls
        /// back; an error that the callback leaves unhandled is thrown.
        /// </summary>
        public LoadOperation Load(EntityQuery query, Action<LoadOperation> callback)
        {
            var operation = new LoadOperation();
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    operation.Entities = this.EntityContainer.GetEntitySet(query.EntityType).Load(this.domainClient.Query(query));
                }
                catch (Exception ex)
                {
                    operation.Error = ex;
                }
                callback?.Invoke(operation);
                if (operation.HasError && !operation.IsErrorHandled)
                {
                    throw operation.Error;
                }
            });
            return operation;
        }
    }

    public abstract class EntityQuery
    {
        public string QueryName { get; internal set; }

        public abstract Type EntityType { get; }
    }

    public sealed class EntityQuery<TEntity> : EntityQuery where TEntity : Entity
    {
        public override Type EntityType
        {
            get
            {
                return typeof(TEntity);
            }
        }
    }

    public sealed class LoadOperation
    {
        public IEnumerable<Entity> Entities { get; internal set; }

        public Exception Error { get; internal set; }

        public bool HasError
        {
            get
            {
                return this.Error != null;
            }
        }

        public bool IsErrorHandled { get; private set; }

        public void MarkErrorAsHandled()
        {
            this.IsErrorHandled = true;
        }
    }

    public abstract class DomainClient
    {
        internal abstract IEnumerable<Entity> Query(EntityQuery query);
    }

    /// <summary>
    /// Fetches GET service-address/query-name; a relative address is taken from the address the
    /// application was loaded from.
    /// </summary>
    public sealed class WebDomainClient<TContract> : DomainClient where TContract : class
    {
        private readonly Uri serviceUri;

        public WebDomainClient(Uri serviceUri)
        {
            this.serviceUri = serviceUri;
        }

        internal override IEnumerable<Entity> Query(EntityQuery query)
        {
            Uri service = this.serviceUri.IsAbsoluteUri ? this.serviceUri : new Uri(Application.Current.Host.Source, this.serviceUri);
            var serializer = new DataContractSerializer(typeof(List<>).MakeGenericType(query.EntityType));
            try
            {
                using (WebResponse response = WebRequest.Create(service + "/" + query.QueryName).GetResponse())
                {
                    return (IEnumerable<Entity>)serializer.ReadObject(response.GetResponseStream());
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // The server's own message says more than the status alone.
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    throw new WebException(reader.ReadToEnd(), ex);
                }
            }
        }
    }

    public sealed class QueryResult<T>
    {
    }

    public sealed class DomainServiceFault
    {
    }
}

namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
    public abstract class WebContextBase
    {
        protected WebContextBase()
        {
            Current = this;
        }

        public static WebContextBase Current { get; private set; }
    }
}
