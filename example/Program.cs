// Ejemplo: hace lo que hace el cliente COM (MIDAS) con KNmRanho. Argumentos: servidor, puerto, usuario.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace KNmRanhoBD.Ejemplo
{
    /// <summary>
    /// Connects to the server and port given as arguments and makes every KNmRanho call once, in a
    /// fixed order, printing each result or COM error.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Turns a result into console text: object arrays recursively as "[a, b]", byte arrays
        /// decoded as UTF-8, and anything else through Convert.ToString, which gives "" for null.
        /// For example, {0, {"x"}} prints as "[0, [x]]".
        /// </summary>
        static string Texto(object v)
        {
            if (v is object[]) return "[" + string.Join(", ", ((object[])v).Select(Texto)) + "]";
            return v is byte[] ? Encoding.UTF8.GetString((byte[])v) : Convert.ToString(v);
        }
        /// <summary>
        /// Only COMException is caught, so a failing call is printed and the next one still runs.
        /// Any other exception ends Main.
        /// </summary>
        static void Ejecutar(string nombre, Func<object> llamada)
        {
            try
            {
                Console.WriteLine(nombre + ": " + Texto(llamada()));
            }
            catch (COMException err)
            {
                Console.WriteLine(nombre + ": COMException " + err.Message);
            }
        }
        /// <summary>
        /// Fewer than three arguments throw before any connection is made. AS_ApplyUpdates on
        /// "clientes" runs before AS_GetRecords, which on ServidorKactus faults for a provider with
        /// no stored data.
        /// </summary>
        static void Main(string[] args)
        {
            string usuario = args[2];
            object[] datos = { usuario, args[0] };
            byte[] paquete = Encoding.UTF8.GetBytes("paquete de " + usuario);
            // owner and parametros are passed by ref to several calls, so each call sends what the
            // previous one wrote back. On ServidorKactus, AS_GetParams replaces owner with
            // "clientes".
            object salida, owner = usuario, parametros = DBNull.Value;
            string error;
            int cuenta;
            var knm = new KNmRanho();
            knm.Set_Appserver(args[0], args[1]);
            // The call is the first array element, so the out values read after it in the same
            // initializer are the ones it just wrote.
            Ejecutar("ProgramLogin", () => new object[] { knm.ProgramLogin(datos, out salida, out error), error, salida });
            Ejecutar("AS_ApplyUpdates", () => new object[] { knm.AS_ApplyUpdates("clientes", paquete, 0, out cuenta, ref owner), cuenta });
            Ejecutar("AS_GetRecords", () => new object[] { knm.AS_GetRecords("clientes", -1, out cuenta, 0, null, ref parametros, ref owner), cuenta });
            Ejecutar("AS_GetProviderNames", () => knm.AS_GetProviderNames());
            Ejecutar("AS_GetParams", () => new object[] { knm.AS_GetParams("clientes", ref owner), owner });
            Ejecutar("AS_RowRequest", () => new object[] { knm.AS_RowRequest("clientes", paquete, 1, ref owner), owner });
            Ejecutar("AS_DataRequest", () => knm.AS_DataRequest("clientes", DBNull.Value));
            // Resets parametros so AS_Execute sends the user instead of what AS_GetRecords wrote
            // back.
            parametros = usuario;
            Ejecutar("AS_Execute", () => { knm.AS_Execute("clientes", "select * from clientes", ref parametros, ref owner); return new object[] { parametros, owner }; });
            Ejecutar("Generic", () => new object[] { knm.Generic(datos, out salida), salida });
            Ejecutar("BuscarFechaServidor", () => knm.BuscarFechaServidor());
            Ejecutar("ActualizarSalidas", () => { knm.ActualizarSalidas(usuario); return "hecho"; });
            Ejecutar("BuscarPathProgramaArreglo", () => { knm.BuscarPathProgramaArreglo(datos, "parametros", "tipo", usuario, out salida); return salida; });
            Ejecutar("GenerarRMT", () => knm.GenerarRMT(datos));
            Ejecutar("AsignaEmpresa", () => { knm.AsignaEmpresa(datos); return "hecho"; });
            Ejecutar("EjecutarSQL", () => new object[] { knm.EjecutarSQL(datos, out salida, out error), salida, error });
            Ejecutar("DiviPol", () => new object[] { knm.DiviPol(datos, out salida, out error), salida, error });
            Ejecutar("ActualiarRegistros", () => new object[] { knm.ActualiarRegistros(datos, out salida, out error), salida, error });
            knm.Dispose();
        }
    }
}
