/*
 * Runs xUnit tests that use KNmRanho the way a COM client would, against ServidorKactus hosted in
 * the same process. The static constructor sends Console output into one shared StringWriter and
 * opens a single host on a free port, once for the class. xUnit creates a new test instance per
 * test, so each test gets its own KNmRanho and disposes it afterwards. A test logs in through
 * Set_Appserver and ProgramLogin, makes one or more calls, and checks return, out and ref values.
 * Where needed it also checks the call lines the server printed. Tests that abort the server or
 * need slow replies open their own host on another free port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using KNmRanhoBD.AppServer;
using KNmRanhoBD.ServiceReference;
using Xunit;

namespace KNmRanhoBD.Tests
{
    // Usa KNmRanho como el cliente COM, contra el sustituto del servidor de aplicaciones en este proceso.
    public class KNmRanhoTests : IDisposable
    {
        /// <summary>
        /// Shared by every test and never cleared, so checks use Contains, or count matches of text
        /// only one test sends, such as "eva" or "lento".
        /// </summary>
        static readonly StringWriter Servidor = new StringWriter();
        static readonly int Puerto = PuertoLibre();
        static readonly byte[] Paquete = Encoding.UTF8.GetBytes("paquete");

        /// <summary>
        /// Console.Out is redirected before the host opens so that every call line is captured. The
        /// writer is wrapped with TextWriter.Synchronized because the server prints from WCF worker
        /// threads, possibly while tests run in parallel.
        /// </summary>
        static KNmRanhoTests()
        {
            Console.SetOut(TextWriter.Synchronized(Servidor));
            ServidorKactus.Abrir(Puerto);
        }
        /// <summary>
        /// Binding port 0 makes the OS pick a free loopback port, which is read back and released.
        /// Nothing holds the port until a host opens it.
        /// </summary>
        static int PuertoLibre()
        {
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            return puerto;
        }
        readonly KNmRanho knm = new KNmRanho();

        public void Dispose()
        {
            knm.Dispose();
        }
        /// <summary>
        /// Points the client at localhost on the given port and logs in with a one-element array
        /// holding only the user. ServidorKactus returns 0 for a non-empty user and 1 otherwise.
        /// </summary>
        int Ingresar(int puerto, string usuario, out object salida, out string error)
        {
            knm.Set_Appserver("localhost", puerto.ToString());
            return knm.ProgramLogin(new object[] { usuario }, out salida, out error);
        }
        /// <summary>
        /// Returns the same client so tests can chain a call on it. A failed login fails the test
        /// here, before the call under test.
        /// </summary>
        KNmRanho Conectar()
        {
            object salida;
            string error;
            Assert.Equal(0, Ingresar(Puerto, "ana", out salida, out error));
            return knm;
        }

        [Fact]
        public void ProgramLogin_Ingresa()
        {
            object salida;
            string error;
            Assert.Equal(0, Ingresar(Puerto, "ana", out salida, out error));
            Assert.Equal(new object[] { "ana" }, salida);
            Assert.Equal("", error);
        }
        [Fact]
        public void ProgramLogin_RechazaUsuarioVacio()
        {
            object salida;
            string error;
            // An empty string fails the server's IsNullOrEmpty check on the first element.
            Assert.Equal(1, Ingresar(Puerto, "", out salida, out error));
            Assert.Equal("Usuario no informado", error);
        }
        [Fact]
        public void AS_GetRecords_DevuelveLoGuardadoPorAS_ApplyUpdates()
        {
            Conectar();
            object owner = "ana", parametros = "p";
            int errores, registros;
            // The server returns null here, yet the test expects DBNull.Value from the client.
            Assert.Equal(DBNull.Value, knm.AS_ApplyUpdates("clientes", Paquete, 0, out errores, ref owner));
            Assert.Equal(0, errores);
            // Works only on the same connection as AS_ApplyUpdates: PerSession instancing gives
            // each session its own ServidorKactus, and so its own proveedores dictionary.
            Assert.Equal(Paquete, knm.AS_GetRecords("clientes", -1, out registros, 0, "select", ref parametros, ref owner));
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
        }
        [Fact]
        public void AS_GetRecords_FallaDelServidorLlegaComoCOMException()
        {
            Conectar();
            object owner = null, parametros = "p";
            int registros;
            // The FaultException thrown for a provider with no stored data must reach the caller
            // as a COMException whose message still holds the fault text.
            var err = Assert.Throws<COMException>(() => knm.AS_GetRecords("vacio", -1, out registros, 0, "", ref parametros, ref owner));
            Assert.Contains("El proveedor vacio no tiene datos", err.Message);
        }
        [Fact]
        public void ConvierteDBNullYNull()
        {
            Conectar();
            object owner = null, parametros = DBNull.Value, salida;
            int errores, registros;
            knm.AS_ApplyUpdates("nulos", Paquete, 0, out errores, ref owner);
            Assert.Equal(Paquete, knm.AS_GetRecords("nulos", -1, out registros, 0, null, ref parametros, ref owner));
            Assert.Equal("", parametros);
            // The printed line shows what the server received: the null CommandText as "", the
            // DBNull.Value Params as [""] and the null owner as null.
            Assert.Contains("AS_GetRecords(\"nulos\", -1, 0, \"\", [\"\"], null)", Servidor.ToString());
            // DBNull.Value reaches Generic as the one-element array {""}, so the server returns
            // its length, 1, and echoes it back.
            Assert.Equal(1, knm.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, salida);
            // The server returns ProviderName plus Texto of the data: "nulos" + "[\"\"]".
            Assert.Equal("nulos[\"\"]", knm.AS_DataRequest("nulos", DBNull.Value));
        }
        [Fact]
        public void AS_GetProviderNames()
        {
            Conectar();
            object owner = null;
            int errores;
            knm.AS_ApplyUpdates("clientes", Paquete, 0, out errores, ref owner);
            // The session's dictionary holds only the key this test wrote, so joining the keys
            // with ";" gives just "clientes".
            Assert.Equal("clientes", knm.AS_GetProviderNames());
        }
        [Fact]
        public void AS_GetParams()
        {
            object owner = "ana";
            // The server returns the incoming OwnerData "ana" and writes the provider name into
            // it.
            Assert.Equal("ana", Conectar().AS_GetParams("clientes", ref owner));
            Assert.Equal("clientes", owner);
        }
        [Fact]
        public void AS_RowRequest()
        {
            object owner = null;
            Assert.Equal(Paquete, Conectar().AS_RowRequest("clientes", Paquete, 1, ref owner));
            Assert.Equal("clientes", owner);
        }
        [Fact]
        public void AS_DataRequest()
        {
            // Texto quotes strings and prints numbers plainly, so {"a", 2} gives clientes["a", 2].
            Assert.Equal("clientes[\"a\", 2]", Conectar().AS_DataRequest("clientes", new object[] { "a", 2 }));
        }
        [Fact]
        public void AS_Execute()
        {
            object parametros = "ana", owner = null;
            Conectar().AS_Execute("clientes", "select", ref parametros, ref owner);
            Assert.Equal("select", parametros);
            Assert.Equal("clientes", owner);
        }
        [Fact]
        public void Generic()
        {
            object salida;
            Assert.Equal(2, Conectar().Generic(new object[] { "a", "b" }, out salida));
            Assert.Equal(new object[] { "a", "b" }, salida);
        }
        [Fact]
        public void BuscarFechaServidor()
        {
            // Server and test share one process and clock, so a one-minute window on each side is
            // enough.
            Assert.InRange(Conectar().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
        [Fact]
        public void ActualizarSalidas_LlegaAlServidor()
        {
            Conectar().ActualizarSalidas("NM001");
            Assert.Contains("ActualizarSalidas(\"NM001\")", Servidor.ToString());
        }
        [Fact]
        public void AsignaEmpresa_LlegaAlServidor()
        {
            Conectar().AsignaEmpresa(new object[] { "EMP01" });
            Assert.Contains("AsignaEmpresa([\"EMP01\"])", Servidor.ToString());
        }
        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            object salida;
            Conectar().BuscarPathProgramaArreglo(new object[] { "NM001" }, "p", "t", "ana", out salida);
            // The output is the input array followed by params, user type and user, in that order.
            Assert.Equal(new object[] { "NM001", "p", "t", "ana" }, salida);
        }
        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, Conectar().GenerarRMT(new object[] { "a", "b", "c" }));
        }
        [Theory]
        [InlineData("EjecutarSQL")]
        [InlineData("DiviPol")]
        [InlineData("ActualiarRegistros")]
        public void ConsultasDevuelvenSuSalida(string metodo)
        {
            // MethodInfo.Invoke writes out values back into the arguments array, so the nulls act
            // as slots for pDataOUT and pStError. The array is then compared as a whole: input
            // echoed to output, and an empty error.
            object[] argumentos = { new object[] { "select 1" }, null, null };
            Assert.Equal(0, typeof(KNmRanho).GetMethod(metodo).Invoke(Conectar(), argumentos));
            Assert.Equal(new object[] { new object[] { "select 1" }, new object[] { "select 1" }, "" }, argumentos);
        }
        [Fact]
        public void Dispose_CierraElCanal()
        {
            Conectar();
            knm.Dispose();
            // After Dispose, a call has to fail as a COMException rather than as any other
            // exception type.
            Assert.Throws<COMException>(() => knm.GenerarRMT(new object[] { "a" }));
        }
        [Fact]
        public void IngresaDeNuevoSiSePierdeLaSesion()
        {
            // Uses its own port and host so that aborting it leaves the shared host untouched.
            int puerto = PuertoLibre();
            var host = ServidorKactus.Abrir(puerto);
            object salida;
            string error;
            Ingresar(puerto, "eva", out salida, out error);
            // Abort drops the connection. The host reopened on the same port has no session for
            // this client.
            host.Abort();
            ServidorKactus.Abrir(puerto);
            // The first call after the restart is expected to fail and the second to succeed.
            Assert.Throws<COMException>(() => knm.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
            Assert.Equal(0, knm.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
            Assert.Equal(new object[] { "select 1" }, salida);
            // Two "eva" login lines mean a second login reached the server without the test
            // calling Ingresar again.
            Assert.Equal(2, Regex.Matches(Servidor.ToString(), "ProgramLogin\\(\\[\"eva\"\\]\\)").Count);
        }
        // Procesa la escritura y contesta cuando el cliente ya dejó de esperar.
        class ServidorLento : ServidorKactus, IKNmRanhoWCF
        {
            /// <summary>
            /// Because the class lists IKNmRanhoWCF again, WCF dispatches to these new methods
            /// instead of the hidden base ones. The base call prints and stores first, so the
            /// server has processed the write before its reply is delayed.
            /// </summary>
            public new object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
            {
                object resul = base.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // 3000 ms is longer than the one-second limit PlazoCorto sets.
                Thread.Sleep(3000);
                return resul;
            }
            public new int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
            {
                int result = base.EjecutarSQL(pDataIN, out pDataOUT, out pStError);
                Thread.Sleep(3000);
                return result;
            }
        }
        void PlazoCorto()
        {
            // Reads the private field "com" by reflection and casts it to IContextChannel to
            // shorten the reply wait. The field is read again before each slow call, so the limit
            // applies to whatever channel it holds at that moment.
            var canal = (IContextChannel)typeof(KNmRanho).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(knm);
            canal.OperationTimeout = TimeSpan.FromSeconds(1);
        }
        [Fact]
        public void NoReenviaLaEscrituraSiVenceElPlazo()
        {
            int puerto = PuertoLibre();
            ServidorKactus.Abrir(puerto, typeof(ServidorLento));
            object salida, owner = null;
            string error;
            int errores;
            Ingresar(puerto, "lento", out salida, out error);
            PlazoCorto();
            // The reply takes 3 s against a 1 s limit, so the client gives up and reports a
            // COMException.
            Assert.Throws<COMException>(() => knm.AS_ApplyUpdates("lento", Paquete, 0, out errores, ref owner));
            PlazoCorto();
            Assert.Throws<COMException>(() => knm.EjecutarSQL(new object[] { "lento" }, out salida, out error));
            // Exactly one logged line per call shows the client sent each timed-out call once and
            // did not repeat it.
            Assert.Single(Regex.Matches(Servidor.ToString(), "AS_ApplyUpdates\\(\"lento\""));
            Assert.Single(Regex.Matches(Servidor.ToString(), "EjecutarSQL\\(\\[\"lento\"\\]\\)"));
        }
    }
}
