using System.ServiceModel;

namespace KactusDiscovery
{
    // Abre el canal WCF hacia el servidor de aplicaciones Kactus: valueA es el servidor y valueB el puerto.
    public class ServiceWrapper<T>
    {
        ChannelFactory<T> factory;
        public ServiceWrapper(string valueA, string valueB)
        {
            factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
        }
        public T Channel
        {
            get { return factory.CreateChannel(); }
        }
    }
}
