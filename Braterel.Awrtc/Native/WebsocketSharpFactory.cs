/*
 * Hands out websocket-sharp clients, each carrying a certificate validation callback shared across
 * the process. The callback lives in a static field. Any factory constructed while the field is
 * unset installs a default that accepts only certificates with no SSL policy errors and logs why
 * others were rejected.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Braterel.Awrtc.Base;




namespace Braterel.Awrtc.Native
{
    public class WebsocketSharpFactory : AWebsocketFactory
    {
        /// <summary>
        /// Because this is static, setting CertCallbackOverride affects every client created after
        /// that point, no matter which factory instance creates it.
        /// </summary>
        private static RemoteCertificateValidationCallback sCertCallback;
        public static RemoteCertificateValidationCallback CertCallbackOverride
        {
            get { return WebsocketSharpFactory.sCertCallback; }
            set { WebsocketSharpFactory.sCertCallback = value; }
        }

        public WebsocketSharpFactory()
        {
            if(CertCallbackOverride == null)
                CertCallbackOverride = DefaultCertCallback;
        }

        
        /// <summary>
        /// Example: a server certificate whose chain cannot be validated sets
        /// RemoteCertificateChainErrors. Both messages are logged and false is returned, so the TLS
        /// handshake fails.
        /// </summary>
        private bool DefaultCertCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // If the certificate is a valid, signed certificate, return true.
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            SLog.LE(string.Format("Certificate:\n- Issuer: {0}\n- Subject: {1}", certificate.Issuer, certificate.Subject) + " SslPolicyErrors: " + sslPolicyErrors.ToString() + ". This error indicates a problem with the server side ");


            // If there are errors in the certificate chain, look at each error to determine the cause.
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                SLog.LE("RemoteCertificateChainError can also be triggered on Android due to a bug in 3.5 Mono backend. Try .NET4 instead.");
            }

            // Return false here to generate a object exception.
            return false;
        }



        override public IWebsocketClient Create()
        {
            var client = new WebsocketSharpClient();
            // The delegate is taken when the client is created, so later changes to the override
            // do not reach existing clients. The client applies it only to wss URLs.
            client.CertCallback = CertCallbackOverride;
            return client;
        }
    }
}
