using System.ServiceModel;

namespace KactusDiscovery
{
    // Abre el canal WCF hacia el servidor de aplicaciones Kactus en el servidor y el puerto dados.
    public class ServiceWrapper<T>
    {
        ChannelFactory<T> factory;
        public ServiceWrapper(string servidor, string puerto)
        {
            factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport),
                new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name));
        }
        public T Channel
        {
            // Each read creates a new channel.
            get { return factory.CreateChannel(); }
        }
    }
}
