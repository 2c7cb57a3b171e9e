// Stand-in for the CertificateManager package, which is not served here: the calls SeedCert makes
// to create self-signed RSA or ECDsa certificates and export them as PEM, done with
// System.Security.Cryptography's CertificateRequest.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CertificateManager.Models;
using Microsoft.Extensions.DependencyInjection;

namespace CertificateManager
{
    public static class CertificateManagerExtensions
    {
        /// <summary>
        /// The package's own AddCertificateManager also registers its other services, such as
        /// CertificateUtility; this stub registers only CreateCertificates and
        /// ImportExportCertificate, as singletons.
        /// </summary>
        public static IServiceCollection AddCertificateManager(this IServiceCollection services) =>
            services.AddSingleton<CreateCertificates>().AddSingleton<ImportExportCertificate>();
    }

    public class CreateCertificates
    {
        public X509Certificate2 NewRsaSelfSignedCertificate(DistinguishedName distinguishedName, BasicConstraints basicConstraints,
            ValidityPeriod validityPeriod, SubjectAlternativeName subjectAlternativeName, OidCollection enhancedKeyUsages,
            X509KeyUsageFlags keyUsageFlags, RsaConfiguration rsaConfiguration)
        {
            using var rsa = RSA.Create(rsaConfiguration.KeySize);
            var request = new CertificateRequest(distinguishedName.X500(), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Firmar(request, basicConstraints, validityPeriod, subjectAlternativeName, enhancedKeyUsages, keyUsageFlags);
        }

        public X509Certificate2 NewECDsaSelfSignedCertificate(DistinguishedName distinguishedName, BasicConstraints basicConstraints,
            ValidityPeriod validityPeriod, SubjectAlternativeName subjectAlternativeName, OidCollection enhancedKeyUsages,
            X509KeyUsageFlags keyUsageFlags, ECDsaConfiguration ecdsaConfiguration)
        {
            using var ecdsa = ECDsa.Create(ECCurve.CreateFromFriendlyName(ecdsaConfiguration.CurveName));
            var request = new CertificateRequest(distinguishedName.X500(), ecdsa, HashAlgorithmName.SHA256);
            return Firmar(request, basicConstraints, validityPeriod, subjectAlternativeName, enhancedKeyUsages, keyUsageFlags);
        }

        private static X509Certificate2 Firmar(CertificateRequest request, BasicConstraints basicConstraints, ValidityPeriod validityPeriod,
            SubjectAlternativeName subjectAlternativeName, OidCollection enhancedKeyUsages, X509KeyUsageFlags keyUsageFlags)
        {
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(basicConstraints.CertificateAuthority,
                basicConstraints.HasPathLengthConstraint, basicConstraints.PathLengthConstraint, basicConstraints.Critical));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(keyUsageFlags, false));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(enhancedKeyUsages, false));
            var nombres = new SubjectAlternativeNameBuilder();
            foreach (var dns in subjectAlternativeName?.DnsName ?? []) nombres.AddDnsName(dns);
            request.CertificateExtensions.Add(nombres.Build());
            return request.CreateSelfSigned(validityPeriod.ValidFrom, validityPeriod.ValidTo);
        }
    }

    public class ImportExportCertificate
    {
        /// <summary>The RSA private key as PKCS#1 PEM ("RSA PRIVATE KEY").</summary>
        public string PemExportRsaPrivateKey(X509Certificate2 certificate) => certificate.GetRSAPrivateKey()!.ExportRSAPrivateKeyPem();

        /// <summary>The certificate alone as PEM ("CERTIFICATE").</summary>
        public string PemExportPublicKeyCertificate(X509Certificate2 certificate) => certificate.ExportCertificatePem();
    }

    public static class OidLookup
    {
        public static readonly Oid ClientAuthentication = new("1.3.6.1.5.5.7.3.2");
        public static readonly Oid ServerAuthentication = new("1.3.6.1.5.5.7.3.1");
    }
}

namespace CertificateManager.Models
{
    public class DistinguishedName
    {
        public string CommonName { get; set; }

        public X500DistinguishedName X500()
        {
            var nombre = new X500DistinguishedNameBuilder();
            nombre.AddCommonName(CommonName);
            return nombre.Build();
        }
    }

    public class BasicConstraints
    {
        public bool CertificateAuthority { get; set; }
        public bool HasPathLengthConstraint { get; set; }
        public int PathLengthConstraint { get; set; }
        public bool Critical { get; set; }
    }

    public class SubjectAlternativeName
    {
        public List<string> DnsName { get; set; } = [];
    }

    public class ValidityPeriod
    {
        public DateTimeOffset ValidFrom { get; set; }
        public DateTimeOffset ValidTo { get; set; }
    }

    public class RsaConfiguration
    {
        public int KeySize { get; set; } = 2048;
    }

    public class ECDsaConfiguration
    {
        public string CurveName { get; set; } = "nistP256";
    }
}
