using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Security
{
    /// <summary>
    /// The protection code (ZKI) of Croatian fiscalization: the MD5, in lower-case hex, of the
    /// RSA-SHA1 signature, made with the company's certificate, over the seller's OIB, the issue
    /// time (dd.MM.yyyy HH:mm:ss, Croatian time), the invoice number, the location code, the
    /// terminal code and the total ("12.50").
    /// </summary>
    public static class ProtectionCodeGenerator
    {
        public static string Generate(IDatabaseConfig databaseConfig, string oib, DateTimeOffset time, long number, string locationCode, long? terminalCode, decimal totalAmount)
        {
            var certificate = databaseConfig.ConnectionWithLock.Table<Certificate>().ToList()
                .Where(x => x.ValidFrom <= time && x.ValidTo >= time && !string.IsNullOrEmpty(x.PrivateKey)).OrderByDescending(x => x.ValidTo).FirstOrDefault();
            if (certificate == null)
                throw new ProtectionCodeGenerationException("Nema važećeg certifikata: zaštitni kod (ZKI) nije moguće izračunati.");
            var text = oib + time.ToCroatianTime().ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture) + number + locationCode + terminalCode
                + totalAmount.ToString("0.00", CultureInfo.InvariantCulture);
            try
            {
                using (var rsa = RSA.Create())
                {
                    rsa.ImportFromPem(certificate.PrivateKey);
                    var signature = rsa.SignData(Encoding.UTF8.GetBytes(text), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                    return string.Concat(MD5.HashData(signature).Select(b => b.ToString("x2")));
                }
            }
            catch (Exception ex) when (!(ex is ProtectionCodeGenerationException))
            {
                throw new ProtectionCodeGenerationException("Certifikat nije ispravan: zaštitni kod (ZKI) nije moguće izračunati.", ex);
            }
        }
    }
}
