/*
 * Creates a self-signed RSA certificate for a given common name and writes its private key and its
 * certificate as two PEM files in the content root. EnsureSeedCert builds its own small service
 * provider with the certificate manager library instead of using the application's container, so
 * it can run before the application is built. ArchivoPemKey and ArchivoPemCert are public, so the
 * same file names can be derived elsewhere. Both add the environment name to the file name, except
 * in production or when no environment is given. The ECDsa helper builds the same kind of
 * certificate with an elliptic-curve key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CertificateManager;
using CertificateManager.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace BelleRex;

public static class SeedCert
{
    private static string NombreAmbiente(IWebHostEnvironment environment)
    {
        // A null environment is treated like production, because ?? true makes the condition true.
        // The suffix is then null, and concatenation drops it. For example, Development gives
        // "zRsaKey.Development.pem", while production gives "zRsaKey.pem".
        return environment?.IsProduction() ?? true
            ? null
            : "." + environment.EnvironmentName;
    }

    public static string ArchivoPemKey(IWebHostEnvironment environment)
    {
        return "zRsaKey" + NombreAmbiente(environment) + ".pem";
    }

    public static string ArchivoPemCert(IWebHostEnvironment environment)
    {
        return "zRsaCert" + NombreAmbiente(environment) + ".pem";
    }

    /// <summary>
    ///  Esto debe ejecutarse ANTES de crear la aplicacion.
    /// </summary>
    public static void EnsureSeedCert(string commonName, IWebHostEnvironment environment)
    {

        var services = new ServiceCollection()
            .AddCertificateManager()
            .BuildServiceProvider();

        // GetService returns null when the type is not registered. In that case
        // CreateRsaCertificate returns null, and the else branch logs an error instead of writing
        // files.
        var createCertificatesProvider = services.GetService<CreateCertificates>();


        // The common name doubles as the single DNS name in the subject alternative name. The
        // certificate is valid for 40 years from the current UTC time.
        var rsaCertificate = CreateRsaCertificate(createCertificatesProvider, commonName, 40);

        var export = services.GetService<ImportExportCertificate>();

        if (export is not null && rsaCertificate is not null)
        {
            // The private key and the certificate go to separate files, named by ArchivoPemKey and
            // ArchivoPemCert.
            // Written in the content root, where the host reads them.
            var pemKey = export.PemExportRsaPrivateKey(rsaCertificate);
            // File.WriteAllText overwrites any existing file with this name, so each call replaces
            // the stored key pair. With a null environment the root falls back to an empty string,
            // so the path becomes relative to the process working directory.
            File.WriteAllText(Path.Combine(environment?.ContentRootPath ?? "", ArchivoPemKey(environment)), pemKey);

            var pemCert = export.PemExportPublicKeyCertificate(rsaCertificate);
            File.WriteAllText(Path.Combine(environment?.ContentRootPath ?? "", ArchivoPemCert(environment)), pemCert);

            Log.Information("Certificados Creados");
        }
        else
        {
            Log.Error("No se crearon certificados");
        }
    }

    /// <summary>
    ///  RSA is widely used for encryption, digital signatures, and secure key exchange.
    /// </summary>
    private static X509Certificate2 CreateRsaCertificate(
        CreateCertificates createCertificates, string dnsName, int validityPeriodInYears)
    {
        if (createCertificates is null)
        {
            return null;
        }

        // Marks an end-entity certificate: it is not a certificate authority, it has no path
        // length limit, and the extension is non-critical.
        var basicConstraints = new BasicConstraints
        {
            CertificateAuthority = false,
            HasPathLengthConstraint = false,
            PathLengthConstraint = 0,
            Critical = false
        };

        var subjectAlternativeName = new SubjectAlternativeName
        {
            DnsName = [dnsName]
        };

        // Key usage is limited to digital signatures, while the extended usages allow both TLS
        // client authentication and TLS server authentication.
        var x509KeyUsageFlags = X509KeyUsageFlags.DigitalSignature;
        var extendedKeyUsages = new OidCollection()
        {
            OidLookup.ClientAuthentication,
            OidLookup.ServerAuthentication
        };

        // The key is 2048-bit RSA. ValidFrom and ValidTo each read the clock separately, so the
        // span can exceed the requested years by the moment between the two reads.
        var rsaCertificate = createCertificates.NewRsaSelfSignedCertificate(
            new DistinguishedName { CommonName = dnsName },
            basicConstraints,
            new ValidityPeriod
            {
                ValidFrom = DateTimeOffset.UtcNow,
                ValidTo = DateTimeOffset.UtcNow.AddYears(validityPeriodInYears)
            },
            subjectAlternativeName,
            extendedKeyUsages,
            x509KeyUsageFlags,
            new RsaConfiguration
            {
                KeySize = 2048
            });

        return rsaCertificate;
    }

    /// <summary>
    ///  ECDsa (Elliptic Curve Digital Signature Algorithm) uses elliptic curves, producing smaller keys compared to RSA while maintaining strong security.
    /// </summary>
    private static X509Certificate2 CreateECDsaCertificate(
        CreateCertificates createCertificates, string dnsName, int validityPeriodInYears)
    {
        if (createCertificates is null)
        {
            return null;
        }

        var basicConstraints = new BasicConstraints
        {
            CertificateAuthority = false,
            HasPathLengthConstraint = false,
            PathLengthConstraint = 0,
            Critical = false
        };

        var subjectAlternativeName = new SubjectAlternativeName
        {
            DnsName = [dnsName]
        };
        var x509KeyUsageFlags = X509KeyUsageFlags.DigitalSignature;
        var extendedKeyUsages = new OidCollection()
        {
            OidLookup.ClientAuthentication,
            OidLookup.ServerAuthentication
        };
        // Unlike the RSA method, no key parameters are set here, so the curve is whatever a
        // default ECDsaConfiguration holds.
        var eccConfig = new ECDsaConfiguration();

        var ecdsaCertificate = createCertificates.NewECDsaSelfSignedCertificate(
            new DistinguishedName { CommonName = dnsName },
            basicConstraints,
            new ValidityPeriod
            {
                ValidFrom = DateTimeOffset.UtcNow,
                ValidTo = DateTimeOffset.UtcNow.AddYears(validityPeriodInYears)
            },
            subjectAlternativeName,
            extendedKeyUsages,
            x509KeyUsageFlags,
            eccConfig);

        return ecdsaCertificate;
    }
}
