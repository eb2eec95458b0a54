/*
 * Declares the operations that COM clients can call on KNmRanho in addition to the
 * Midas.IAppServer methods. KNmRanho implements each one by forwarding it to the service operation
 * of the same name, and the arguments are passed as variants that carry object arrays.
 */
using System;
using System.Runtime.InteropServices;
using KNmRanhoBD.ServiceReference;
using Midas;

namespace KNmRanhoBD
{
    /// <summary>
    /// The fixed Guid gives the interface the same identity each time the assembly is registered.
    /// </summary>
    [ComVisible(true)]
    [Guid("90F6678C-ED72-45A4-92BC-52DC3BB77667")]
    public interface IKNmRanho
    {
        void Set_Appserver(string servidor, string puerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int DiviPol(object pDataIn, out object pDataOut, out string pStError);
        int ActualiarRegistros(object pDataIn, out object pDataOut, out string pStError);
    }
}
