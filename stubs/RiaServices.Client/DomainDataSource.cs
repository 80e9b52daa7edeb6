// Stand-in for the DomainDataSource control of WCF RIA Services (System.Windows.Controls, in
// System.Windows.Controls.DomainServices), which no registry serves.
namespace System.Windows.Controls
{
    using System.Collections;
    using System.ServiceModel.DomainServices.Client;

    public class DomainDataSource : FrameworkElement
    {
        private bool autoLoad;

        public event EventHandler<LoadedDataEventArgs> LoadedData;

        public DomainContext DomainContext { get; set; }

        public string QueryName { get; set; }

        public IEnumerable Data { get; private set; }

        public bool AutoLoad
        {
            get
            {
                return this.autoLoad;
            }
            set
            {
                this.autoLoad = value;
                if (value)
                {
                    // Queued, so the load starts once the page that holds this is built.
                    Deployment.Current.Dispatcher.BeginInvoke(this.Load);
                }
            }
        }

        public void Load()
        {
            // Calls the context's method named exactly QueryName with no arguments; the library's
            // DomainDataSource also applies its query parameters, filters, sorting and paging,
            // none of which this stub has.
            var query = (EntityQuery)this.DomainContext.GetType().GetMethod(this.QueryName).Invoke(this.DomainContext, null);
            this.DomainContext.Load(query, operation =>
            {
                if (!operation.HasError)
                {
                    this.Data = operation.Entities;
                    this.OnPropertyChanged("Data");
                }
                this.LoadedData?.Invoke(this, new LoadedDataEventArgs(operation));
            });
        }
    }

    public class LoadedDataEventArgs : EventArgs
    {
        private readonly LoadOperation operation;

        internal LoadedDataEventArgs(LoadOperation operation)
        {
            this.operation = operation;
        }

        public bool HasError
        {
            get
            {
                return this.operation.HasError;
            }
        }

        public Exception Error
        {
            get
            {
                return this.operation.Error;
            }
        }

        public void MarkErrorAsHandled()
        {
            this.operation.MarkErrorAsHandled();
        }
    }
}
