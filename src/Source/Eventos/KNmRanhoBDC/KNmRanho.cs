/*
 * Exposes a remote WCF service to COM clients through the IKNmRanho and Midas.IAppServer
 * interfaces. Each public method casts its variant arguments to the arrays the contract expects,
 * forwards the call to the channel held in com, and turns failures into COMException.
 * Set_Appserver must run first because it creates that channel and records the server and port,
 * and ProgramLogin records its own input. InicializaServer reuses those recorded values to build a
 * fresh channel and repeat the login, and several methods call it after a CommunicationException
 * before retrying once. Dispose closes or aborts the channel.
 */
using System;
using System.Timers;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmRanhoBD.ServiceReference;
namespace KNmRanhoBD
{
    /// <summary>
    /// AutoDual generates a dual class interface, so COM clients can bind to the class members
    /// early or late as well as through IKNmRanho. The ProgId is the name that late-bound callers
    /// use to create the object.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("395F8617-7E60-49BD-B18E-5E5ADCBC3E09")]
    [ProgId("KNmRanhoBD.KNmRanho")]
    public class KNmRanho : IKNmRanho, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the remote service, null until Set_Appserver runs and replaced on each call
        /// to it. A call made before that raises a NullReferenceException, which the catch-all
        /// blocks wrap in a COMException.
        /// </summary>
        KNmRanhoBD.ServiceReference.IKNmRanhoWCF com;
        /// <summary>
        /// Login input saved by ProgramLogin so that InicializaServer can repeat the same login on
        /// a new channel; g_data_out and g_Txterror receive the results of that repeated login.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Endpoint saved by Set_Appserver and reused by InicializaServer when it rebuilds the
        /// channel.
        /// </summary>
        string g_servidor;
        string g_puerto;
        /// <summary>
        /// Sends a delta of changes to the named provider. A CommunicationException triggers a
        /// reconnect and one retry. The retry runs outside the try, so a second failure reaches the
        /// caller without being wrapped. A timeout also reconnects but still reports failure with
        /// the inactivity message.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object resul;
                resul = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value so that COM callers receive a Null variant
                // instead of an empty one.
                if (resul == null) return DBNull.Value;
                else return resul;
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object resul;
                resul = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (resul == null) return DBNull.Value;
                else return resul;
            }
            catch (TimeoutException err)
            {
                InicializaServer();
                // The message is the exception's type name followed directly by
                // MensajeInactividad, with no separator between them.
                throw (new COMException(err.GetType().FullName + MensajeInactividad));
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }

        }
        /// <summary>
        /// Normalises its inputs because the service takes Params as object[]. A null CommandText
        /// becomes "", and a DBNull Params becomes "" and is then wrapped, which gives data_in =
        /// [""]. An array Params passes through as is; any other value is wrapped in a one-element
        /// array, so 5 becomes [5]. This is the only AS_ method that also reconnects and retries
        /// after a timeout.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null) CommandText = "";
            if (Params is System.DBNull) Params = "";
            object[] data_in;
            if (Params is object[]) data_in = (object[])Params;
            else
            {
                data_in = new object[1];
                data_in[0] = Params;
            }
            try
            {
                object resultado;
                resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                // Params goes back to the caller as an empty string rather than as the service's
                // copy of data_in, so values the service writes into the parameters are not
                // returned.
                Params = "";
                return resultado;
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object resultado;
                resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object resultado;
                resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }
        }
        /// <summary>
        /// A DBNull Data is sent as [""]. Any other value is cast to object[] before the try, so a
        /// non-array argument throws an InvalidCastException that is not turned into a
        /// COMException, and a null Data is sent as a null array.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] data_in;
            if (!(Data is System.DBNull)) data_in = (object[])Data;
            else
            {
                data_in = new object[1];
                data_in[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, data_in);
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException)
            {
                // Reconnects and retries once; timeouts, by contrast, are reported without a
                // retry.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, data_in);
            }
            catch (TimeoutException err)
            {
                throw (new COMException(err.GetType().FullName + MensajeInactividad));
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }
        }
        /// <summary>
        /// Follows the same pattern as AS_GetParams and AS_RowRequest: faults surface their
        /// message, a CommunicationException reconnects and retries once, and a timeout reports the
        /// inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException err)
            {
                throw (new COMException(err.GetType().FullName + MensajeInactividad));
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }
        }
        /// <summary>
        /// OwnerData goes to the service by reference, and whatever the service writes back reaches
        /// the COM caller directly.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException err)
            {
                throw (new COMException(err.GetType().FullName + MensajeInactividad));
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException err)
            {
                throw (new COMException(err.GetType().FullName + MensajeInactividad));
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }
        }
        /// <summary>
        /// Unlike the other AS_ methods, a CommunicationException here is not retried. It is
        /// reported as a COMException with the original message, so this wrapper never sends a
        /// command twice.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException err)
            {
                throw (new COMException(err.Message));
            }
            catch (TimeoutException err)
            {
                throw (new COMException(err.GetType().FullName + MensajeInactividad));
            }
            catch (Exception err)
            {
                throw (new COMException(err.GetType().FullName + err.Message));
            }
        }
        /// <summary>
        /// Saves the raw input before calling the service so that InicializaServer can replay it
        /// even if this call fails. Communication and timeout failures do not throw: they return 0,
        /// with p_data_out set to 0 and p_txtError holding the exception message. In other cases
        /// the code is the service's own, and InicializaServer treats 1 as a failed login.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                // The cast happens inside the try, so a non-array argument is reported as a
                // COMException by the last catch.
                object[] datos = (object[])p_data_in;
                object[] ob;
                int result = com.ProgramLogin(datos, out ob, out p_txtError);
                p_data_out = ob;
                return result;
            }
            catch (FaultException err)
            {
                throw (new COMException(err.Message));
            }
            catch (CommunicationException err)
            {
                p_data_out = 0;
                p_txtError = err.Message;
                return 0;
            }
            catch (TimeoutException err)
            {
                p_data_out = 0;
                p_txtError = err.Message;
                return 0;
            }
            catch (Exception err)
            {
                throw (new COMException(err.Message));
            }
        }
        /// <summary>
        /// A DBNull input is sent as [""], and any other value is cast before the try.
        /// Communication failures are not retried; they are reported with the inactivity message,
        /// the same way timeouts are.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] datos;
            if (pDataIN is System.DBNull)
            {
                datos = new object[1];
                datos[0] = "";
            }
            else datos = (object[])pDataIN;
            try
            {
                object[] ob;
                int result = com.Generic(datos, out ob);
                pDataOUT = ob;
                return result;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + MensajeInactividad));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        /// <summary>
        /// Every failure from here on becomes a COMException, with two spaces between the exception
        /// type name and the message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return (com.BuscarFechaServidor());
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }
        /// <summary>
        /// The output array is returned boxed in a single object, which COM receives as a variant
        /// array.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] datos = (object[])pArrPrograma;
                object[] obj;
                com.BuscarPathProgramaArreglo(datos, pStParams, pStTipUsua, pStCodUsua, out obj);
                pDataOUT = obj;
            }
            catch (FaultException Ex)
            {
                throw (new COMException(Ex.Message));
            }
            catch (CommunicationException Ex)
            {
                throw (new COMException(Ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException Ex)
            {
                throw (new COMException(Ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception Ex)
            {
                throw (new COMException(Ex.GetType().FullName + "  " + Ex.Message));
            }
        }
        /// <summary>
        /// Returns the service's integer result unchanged.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] datos = (object[])pDataIN;
                return com.GenerarRMT(datos);
            }
            catch (FaultException Ex)
            {
                throw (new COMException(Ex.Message));
            }
            catch (CommunicationException Ex)
            {
                throw (new COMException(Ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException Ex)
            {
                throw (new COMException(Ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception Ex)
            {
                throw (new COMException(Ex.GetType().FullName + "  " + Ex.Message));
            }
        }
        /// <summary>
        /// No value is returned, so success means only that no COMException was thrown.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] datos = (object[])pDataIN;
                com.AsignaEmpresa(datos);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }
        /// <summary>
        /// The only method outside the AS_ group that retries. A CommunicationException reconnects
        /// and repeats the call once, casting pDataIN again because datos is scoped to the try. A
        /// timeout reconnects and still throws, so the caller has to repeat the call.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] datos = (object[])pDataIN;
                object[] salida;
                int result = com.EjecutarSQL(datos, out salida, out pStError);
                pDataOUT = salida;
                return result;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] datos = (object[])pDataIN;
                object[] salida;
                int result = com.EjecutarSQL(datos, out salida, out pStError);
                pDataOUT = salida;
                return result;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }
        /// <summary>
        /// Has the same shape as ActualiarRegistros: the input is cast inside the try, the output
        /// array comes back through pDataOut, and no failure is retried.
        /// </summary>
        public int DiviPol(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] datos = (object[])pDataIn;
                object[] salida;
                int result = com.DiviPol(datos, out salida, out pStError);
                pDataOut = salida;
                return result;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }
        public int ActualiarRegistros(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] datos = (object[])pDataIn;
                object[] salida;
                int result = com.ActualiarRegistros(datos, out salida, out pStError);
                pDataOut = salida;
                return result;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }
        #region ImplementacionPrivada
        /// <summary>
        /// Inactivity text appended to the exception type name when a communication failure or
        /// timeout is reported.
        /// </summary>
        string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// A public parameterless constructor is required for COM activation. The object has no
        /// channel until Set_Appserver is called.
        /// </summary>
        public KNmRanho()
        {
        }
        /// <summary>
        /// Rebuilds the channel from the saved server and port and repeats the last login on it.
        /// The contract requires sessions, so each new channel opens a new session. A login result
        /// of 1 throws g_Txterror as a COMException. ProgramLogin returns 0 on communication and
        /// timeout failures, so those do not throw here, and the caller's retry then runs on the
        /// new channel. If ProgramLogin was never called, the login is sent a null array.
        /// </summary>
        void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw (new COMException(g_Txterror));
            }
        }
        /// <summary>
        /// Each call records the endpoint and replaces com with the Channel of a new
        /// KactusDiscovery.ServiceWrapper built for that server and port.
        /// </summary>
        public void Set_Appserver(string servidor, string puerto)
        {
            g_servidor = servidor;
            g_puerto = puerto;
            var connector = new KactusDiscovery.ServiceWrapper<KNmRanhoBD.ServiceReference.IKNmRanhoWCF>(servidor, puerto);
            com = connector.Channel;
        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// A faulted WCF channel throws if it is closed, so it is aborted instead; a healthy
        /// channel is closed normally.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }
        #endregion

    }
}
