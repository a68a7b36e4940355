/*
 * Sends and receives subtitle requests and responses as single UTF-8 XML datagrams over UDP.
 * Requests go to ListenPort on the peer and responses to ResponseListenPort, while ReceiveRequest
 * and ReceiveResponse bind those same ports locally. Each call creates and closes its own socket,
 * so a receive must already be waiting when the peer sends, and a second concurrent receive on the
 * same port fails to bind. Receives block for at most Timeout milliseconds.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DMCStack.Utils;

namespace Evravel.Subtitle
{
    public static class UdpHelper
    {
        private static ILog Logger = FileLogger.Instance;        
        private const int ListenPort = 3883;
        private const int ResponseListenPort = 4884;
        
        private const bool EnableTimeout = false;
        /// <summary>
        /// Applied as the socket receive timeout, so Receive gives up after 5000 ms by throwing.
        /// </summary>
        private const int Timeout = 5000; //miliseconds
        
        /// <summary>
        /// Returns null when binding fails or nothing arrives within the timeout, because those
        /// exceptions are swallowed without logging.
        /// </summary>
        public static Request ReceiveRequest()
        {
            var encoding = Encoding.UTF8;
            UdpClient udpClient = null;
            var message = string.Empty;
            byte[] receivedData = null;
            try
            {
                udpClient = new UdpClient(ListenPort, AddressFamily.InterNetwork);
                udpClient.Client.ReceiveTimeout = Timeout;                
                var ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
                receivedData = udpClient.Receive(ref ipEndPoint);
            }
            catch (Exception)
            {                
            }
            finally
            {
                if (udpClient != null) udpClient.Close();
            }
            if (receivedData != null)
            {
                message = encoding.GetString(receivedData);
                // The whole datagram is parsed as one XML request.
                return Request.FromXml(message);
            }
            return null;
        }

        /// <summary>
        /// On a bind failure or timeout it logs and returns a Response marked Failed rather than
        /// null; a datagram that does arrive is parsed into the result instead.
        /// </summary>
        public static Response ReceiveResponse()
        {
            var encoding = Encoding.UTF8;
            UdpClient udpClient = null;            
            Response response = null;
            byte[] receivedData = null;
            try
            {
                udpClient = new UdpClient(ResponseListenPort, AddressFamily.InterNetwork);
                udpClient.Client.ReceiveTimeout = Timeout;
                var ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
                receivedData = udpClient.Receive(ref ipEndPoint);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.ERROR, "Receive response failed " + ex);
                response = new Response();
                response.RequestResult = ResponseStatus.Failed;
            }
            finally
            {
                if (udpClient != null) udpClient.Close();
            }
            if (receivedData != null)
            {
                var responseStr = encoding.GetString(receivedData);
                response = Response.FromXml(responseStr);
            }            
            return response;
        }
        

        public static void SendRequest(Request request, string address)
        {
            var encoding = Encoding.UTF8;
            UdpClient udpClient = null;
            try
            {
                // Binds the fixed local source port 3333, so a second concurrent send from this
                // host fails to bind, and that failure is only logged.
                udpClient = new UdpClient(3333, AddressFamily.InterNetwork);
                udpClient.Connect(address, ListenPort);
                var requestStr = request.ToXml();
                // UTF-8 needs at most three bytes per UTF-16 char, so Length*3+1 always fits; e.g.
                // a 100-char string gets a 301-byte buffer, and only the len bytes that GetBytes
                // wrote are sent.
                var sendBytesBuff = new byte[requestStr.Length * 3 + 1];
                var len = encoding.GetBytes(requestStr.ToCharArray(), 0, requestStr.Length, sendBytesBuff, 0);
                udpClient.Send(sendBytesBuff, len);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.ERROR, "Send request failed " + ex);                
            }
            finally
            {
                if (udpClient != null) udpClient.Close();
            }            
        }


        public static void SendResponse(Response response, string address)
        {
            var encoding = Encoding.UTF8;
            UdpClient udpClient = null;
            try
            {
                // Same as SendRequest, but from local port 5555 to ResponseListenPort.
                udpClient = new UdpClient(5555, AddressFamily.InterNetwork);
                udpClient.Connect(address, ResponseListenPort);
                var responseStr = response.ToXml();
                var sendBytesBuff = new byte[responseStr.Length * 3 + 1];
                var len = encoding.GetBytes(responseStr.ToCharArray(), 0, responseStr.Length, sendBytesBuff, 0);
                udpClient.Send(sendBytesBuff, len);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.ERROR, "Send response failed " + ex);
            }
            finally
            {
                if (udpClient != null) udpClient.Close();
            }
        }

        /// <summary>
        /// Returns the last IPv4 address that the host name resolves to, or null if there is none;
        /// IPv6 addresses are skipped.
        /// </summary>
        public static IPAddress GetLocalAddress()
        {
            IPAddress localAddress = null;
            var hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (var ipaddress in hostAddresses)
            {
                if (ipaddress.AddressFamily == AddressFamily.InterNetwork)
                    localAddress = ipaddress;
            }
            return localAddress;
        }
        
    }
}
