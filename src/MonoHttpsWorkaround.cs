/*
 * Replaces the process-wide HTTPS certificate check when the component starts. Certificates
 * without policy errors pass; when chain errors are the only problem, the chain is rebuilt with
 * revocation checking off and that build decides.
 */
using UnityEngine;
using System.Net.Security;
using System.Net;
using System.Security.Cryptography.X509Certificates;

[AddComponentMenu("TordeRel/Workarounds/MonoHttpsWorkaround")]
public class MonoHttpsWorkaround : MonoBehaviour
{
	void Start()
	{
		// validate server certificates, tolerating missing revocation information
		ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateCertificate);
	}

	private static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
		if (sslPolicyErrors == SslPolicyErrors.None)
			return true;
		// Any other error, such as a name mismatch, or a missing chain or certificate, is rejected
		// outright.
		if ((sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) != 0 || chain == null || certificate == null)
			return false;
		chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
		return chain.Build(new X509Certificate2(certificate));
	}
}
