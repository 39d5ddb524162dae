// Stand-in for Unity's WWW and WWWForm: an HTTP request sent with HttpClient when the WWW is made and
// finished before the constructor returns, so it is done before the next frame.
// HTTP_PROXY / HTTPS_PROXY and SSL_CERT_FILE are read at each request, so a test can set them in-process.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace UnityEngine
{
    /// <summary>Fields sent as application/x-www-form-urlencoded.</summary>
    public class WWWForm
    {
        private readonly StringBuilder m_Data = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_Data.Length > 0)
            {
                m_Data.Append('&');
            }
            m_Data.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? string.Empty));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(m_Data.ToString()); }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    /// <summary>
    /// GET without post data, POST with it. On success error is null; on failure error says why
    /// ("404 Not Found", or the connection's failure) and text holds whatever body came back.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly Dictionary<string, HttpClient> s_Clients = new Dictionary<string, HttpClient>();

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Send(postData, headers);
            isDone = true;
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        private void Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
                {
                    if (request.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(header.Key);
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using HttpResponseMessage response = ClientFor(request.RequestUri).Send(request);
                using System.IO.MemoryStream body = new System.IO.MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                bytes = body.ToArray();
                if (!response.IsSuccessStatusCode)
                {
                    error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                // A bad address, a refused or untrusted connection or a timeout: Unity reports it in error.
                Exception inner = e;
                while (inner.InnerException != null)
                {
                    inner = inner.InnerException;
                }
                error = inner.Message;
            }
        }

        /// <summary>One client per proxy and certificate file, the proxy taken from the environment now.</summary>
        private static HttpClient ClientFor(Uri uri)
        {
            string proxy = Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "HTTPS_PROXY" : "HTTP_PROXY");
            string certFile = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            string key = (proxy ?? string.Empty) + "\n" + (certFile ?? string.Empty);
            lock (s_Clients)
            {
                if (!s_Clients.TryGetValue(key, out HttpClient client))
                {
                    HttpClientHandler handler = new HttpClientHandler
                    {
                        UseProxy = !string.IsNullOrEmpty(proxy),
                        Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy),
                        ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => Trusted(certificate, chain, errors)
                    };
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                    s_Clients[key] = client;
                }
                return client;
            }
        }

        /// <summary>
        /// Accepts what the system trusts, and otherwise a certificate for the right host that chains
        /// to (or is) a certificate in the PEM file SSL_CERT_FILE names, read now.
        /// </summary>
        private static bool Trusted(X509Certificate2 certificate, X509Chain presented, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            string file = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            if (certificate == null || (errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0 || string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
            {
                return false;
            }
            X509Certificate2Collection anchors = new X509Certificate2Collection();
            anchors.ImportFromPemFile(file);
            foreach (X509Certificate2 anchor in anchors)
            {
                if (anchor.RawData.AsSpan().SequenceEqual(certificate.RawData))
                {
                    return true;
                }
            }
            using X509Chain chain = new X509Chain();
            chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
            chain.ChainPolicy.CustomTrustStore.AddRange(anchors);
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            if (presented != null)
            {
                foreach (X509ChainElement element in presented.ChainElements)
                {
                    chain.ChainPolicy.ExtraStore.Add(element.Certificate);
                }
            }
            return chain.Build(certificate);
        }
    }
}
