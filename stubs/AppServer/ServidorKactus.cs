// Sustituto del servidor de aplicaciones Kactus: cada respuesta sale de los argumentos de la llamada,
// y cada llamada se imprime en una línea con su nombre y sus argumentos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using KNmRanhoBD.ServiceReference;

namespace KNmRanhoBD.AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IKNmRanhoWCF
    {
        Dictionary<string, object> proveedores = new Dictionary<string, object>();

        public static ServiceHost Abrir(int puerto, Type servicio = null)
        {
            var host = new ServiceHost(servicio ?? typeof(ServidorKactus));
            host.AddServiceEndpoint(typeof(IKNmRanhoWCF), new NetTcpBinding(SecurityMode.Transport),
                "net.tcp://localhost:" + puerto + "/IKNmRanhoWCF");
            host.Open();
            return host;
        }
        static string Texto(object valor)
        {
            if (valor == null) return "null";
            if (valor is string) return "\"" + valor + "\"";
            if (valor is byte[]) return "<" + Encoding.UTF8.GetString((byte[])valor) + ">";
            if (valor is object[]) return "[" + string.Join(", ", ((object[])valor).Select(Texto)) + "]";
            return Convert.ToString(valor);
        }
        static void Mostrar(string nombre, params object[] argumentos)
        {
            Console.WriteLine(nombre + "(" + string.Join(", ", argumentos.Select(Texto)) + ")");
        }
        static int Eco(string nombre, object[] entrada, out object[] salida, out string error)
        {
            Mostrar(nombre, (object)entrada);
            salida = entrada;
            error = "";
            return 0;
        }
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Mostrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            proveedores[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Mostrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            object guardado;
            if (!proveedores.TryGetValue(ProviderName, out guardado))
                throw new FaultException("El proveedor " + ProviderName + " no tiene datos");
            RecsOut = 1;
            return guardado;
        }
        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Mostrar("AS_DataRequest", ProviderName, Data);
            return ProviderName + Texto(Data);
        }
        public object AS_GetProviderNames()
        {
            Mostrar("AS_GetProviderNames");
            return string.Join(";", proveedores.Keys);
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Mostrar("AS_GetParams", ProviderName, OwnerData);
            object resultado = OwnerData;
            OwnerData = ProviderName;
            return resultado;
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Mostrar("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            OwnerData = ProviderName;
            return Row;
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Mostrar("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = CommandText;
            OwnerData = ProviderName;
        }
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Mostrar("ProgramLogin", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            if (pDataIN != null && pDataIN.Length > 0 && !string.IsNullOrEmpty(pDataIN[0] as string)) return 0;
            pStError = "Usuario no informado";
            return 1;
        }
        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Mostrar("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }
        public DateTime BuscarFechaServidor()
        {
            Mostrar("BuscarFechaServidor");
            return DateTime.Now;
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            Mostrar("ActualizarSalidas", pStCodProg);
        }
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Mostrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
        }
        public int GenerarRMT(object[] pDataIN)
        {
            Mostrar("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }
        public void AsignaEmpresa(object[] pDataIN)
        {
            Mostrar("AsignaEmpresa", (object)pDataIN);
        }
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Eco("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
        }
        public int DiviPol(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Eco("DiviPol", pDataIn, out pDataOut, out pStError);
        }
        public int ActualiarRegistros(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Eco("ActualiarRegistros", pDataIn, out pDataOut, out pStError);
        }
    }
}
