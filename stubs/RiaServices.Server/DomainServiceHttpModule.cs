// Stand-in for WCF RIA Services hosting (System.ServiceModel.DomainServices.Hosting), which no
// registry serves: answers GET <Namespace-with-dashes>-<Service>.svc/<QueryMethod> with the
// entities' scalar data members as the XML that DataContractSerializer reads for a List<T>.
namespace System.ServiceModel.DomainServices.Hosting
{
    using System.Collections;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.ServiceModel.DomainServices.Server;
    using System.Web;
    using System.Xml;

    public class DomainServiceHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.BeginRequest += (sender, e) => this.Serve(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        private void Serve(HttpContext context)
        {
            // Serves only a path of exactly two segments, the .svc name and a query method, and
            // ignores any query string; the library answers on format endpoints such as
            // .svc/binary and wraps results in a QueryResult.
            string[] parts = context.Request.Path.Trim('/').Split('/');
            if (parts.Length != 2 || !parts[0].EndsWith(".svc"))
            {
                return;
            }
            Type serviceType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.IsSubclassOf(typeof(DomainService)) && t.IsDefined(typeof(EnableClientAccessAttribute), false)
                    && t.FullName.Replace('.', '-') + ".svc" == parts[0]);
            // Finds only a public method taking no parameters, so one with parameters answers 404
            // rather than being called with bound parameters as in the library.
            MethodInfo query = serviceType == null ? null : serviceType.GetMethod(parts[1], Type.EmptyTypes);
            HttpResponse response = context.Response;
            if (query == null || !typeof(IEnumerable).IsAssignableFrom(query.ReturnType))
            {
                response.StatusCode = 404;
            }
            else
            {
                try
                {
                    using (DomainService service = (DomainService)Activator.CreateInstance(serviceType))
                    {
                        // Written to a buffer first, so a query that fails part way answers with
                        // its error alone.
                        var buffer = new System.IO.StringWriter();
                        this.Write(buffer, query.ReturnType.GetGenericArguments()[0], (IEnumerable)query.Invoke(service, null));
                        response.ContentType = "application/xml";
                        response.Write(buffer.ToString());
                    }
                }
                catch (Exception ex)
                {
                    response.StatusCode = 500;
                    response.ContentType = "text/plain";
                    response.Write(ex.GetBaseException().Message);
                }
            }
            context.ApplicationInstance.CompleteRequest();
        }

        private void Write(System.IO.TextWriter output, Type entityType, IEnumerable entities)
        {
            var contract = (DataContractAttribute)entityType.GetCustomAttribute(typeof(DataContractAttribute));
            string ns = contract.Namespace ?? "http://schemas.datacontract.org/2004/07/" + entityType.Namespace;
            // DataContractSerializer reads members in name order; only scalars travel, not the
            // navigation properties.
            PropertyInfo[] members = entityType.GetProperties()
                .Where(p => p.IsDefined(typeof(DataMemberAttribute), true) && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)))
                .OrderBy(p => p.Name, StringComparer.Ordinal).ToArray();
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("ArrayOf" + entityType.Name, ns);
                writer.WriteAttributeString("xmlns", "i", null, "http://www.w3.org/2001/XMLSchema-instance");
                foreach (object entity in entities)
                {
                    writer.WriteStartElement(entityType.Name, ns);
                    foreach (PropertyInfo member in members)
                    {
                        object value = member.GetValue(entity);
                        writer.WriteStartElement(member.Name, ns);
                        if (value == null)
                        {
                            writer.WriteAttributeString("nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
                        }
                        else
                        {
                            writer.WriteValue(value);
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
