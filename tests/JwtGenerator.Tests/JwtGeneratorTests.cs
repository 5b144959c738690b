/*
 * Tests the JwtGenerator command line end to end. Static setup makes a self-signed RSA certificate
 * and adds it with certmgr to a temporary store, and each test then launches the exe through mono
 * with that store in its environment. A successful run must print one token that verifies against
 * the certificate and carries the expected claims and times. A failing run must print nothing to
 * standard output and an error to standard error.
 */
using System;
using System.Buffers.Text;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using Xunit;

namespace JwtGenerator.Tests
{
    // Runs JwtGenerator.exe under mono as users do, signing with a certificate of the test's own in a temporary Mono store.
    public class JwtGeneratorTests
    {
        /// <summary>
        /// Five levels up from the test's output folder is the repository root. The name of the
        /// folder above the output folder (the build configuration in the usual layout) picks the
        /// matching build of the exe.
        /// </summary>
        static readonly string Exe = Path.Combine(AppContext.BaseDirectory, "../../../../../src/ws_sdc_ms_jwt_token_gen-main/JwtGenerator/bin",
            new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net48/JwtGenerator.exe");
        static readonly string Store = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Static initializers run in textual order, so Store must stay above this line, because
        /// AddCertificate writes into it.
        /// </summary>
        static readonly X509Certificate2 Certificate = AddCertificate();

        static X509Certificate2 AddCertificate()
        {
            RSA key;
            RSAParameters p;
            do // Mono can't use a key with a parameter that starts with a zero byte: it writes it as a non-minimal DER integer.
            {
                key = RSA.Create(2048);
                p = key.ExportParameters(true);
            } while (new[] { p.D, p.DP, p.DQ, p.InverseQ }.Any(b => b[0] == 0));
            var certificate = new CertificateRequest("CN=JwtGenerator test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            var pfx = Path.Combine(Store, "cert.pfx");
            // The password here must match the -p argument that certmgr gets below.
            File.WriteAllBytes(pfx, certificate.ExportPkcs12(Pkcs12ExportPbeParameters.Pkcs12TripleDesSha1, "secret"));
            Run("certmgr", "-add", "-c", "-p", "secret", "My", pfx);
            return certificate;
        }

        static (string Out, string Err) Run(string file, params string[] args)
        {
            var start = new ProcessStartInfo(file, args) { RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["XDG_CONFIG_HOME"] = Store;
            using var process = Process.Start(start);
            // Reading stderr asynchronously while stdout is read keeps either pipe from filling up
            // and stalling the child.
            var err = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (output, err.Result);
        }

        /// <summary>
        /// Arguments are split on single spaces, so no value given here may contain a space.
        /// </summary>
        static (string Out, string Err) Generate(string args) => Run("mono", args.Split(' ').Prepend(Exe).ToArray());

        // The payload of the one token printed, after its RS256 signature is checked with the certificate's public key.
        static JsonElement VerifiedPayload(string output)
        {
            var parts = output.TrimEnd('\n').Split('.');
            Assert.Equal(3, parts.Length);
            // The signature covers the header and payload parts joined by their dot, and the third
            // part is its base64url encoding.
            Assert.True(Certificate.GetRSAPublicKey().VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]),
                Base64Url.DecodeFromChars(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            return JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1])).RootElement;
        }

        [Fact]
        public void TokenHoldsEveryOptionAndVerifies()
        {
            var tokenid = Guid.NewGuid().ToString();
            long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var (output, err) = Generate($"/cert={Certificate.Thumbprint} /cnty=DK /chnl=test /iss=testIss /aud=urn:Example-Test " +
                $"/client=9999 /sub=T1234567 /valid=60 /exp=300 /custom=claim1=val1|claim2=val2 /tokenid={tokenid}");
            long after = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            Assert.Equal("", err);
            Assert.Single(output.Split('\n', StringSplitOptions.RemoveEmptyEntries));
            var payload = VerifiedPayload(output);
            foreach (var (claim, value) in new[] { ("iss", "testIss"), ("aud", "urn:Example-Test"), ("cnty", "DK"), ("chnl", "test"),
                ("client", "9999"), ("sub", "T1234567"), ("jti", tokenid), ("claim1", "val1"), ("claim2", "val2") })
                Assert.Equal(value, payload.GetProperty(claim).GetString());
            // These bounds assume nbf and exp lie 60 and 300 seconds from a signing time between
            // before and after, cut to whole seconds, with a spare second at the low end. A run
            // from 1000.2 to 1001.7 gives before 1000 and after 1001, so nbf may be 939 to 941.
            Assert.InRange(payload.GetProperty("nbf").GetInt64(), before - 61, after - 60);
            Assert.InRange(payload.GetProperty("exp").GetInt64(), before + 299, after + 300);
        }

        [Fact]
        public void TokenDefaultsWithoutOptionalOptions()
        {
            var (output, err) = Generate($"/cert={Certificate.Thumbprint} /iss=testIss /aud=testAud /valid=60 /exp=300");

            Assert.Equal("", err);
            var payload = VerifiedPayload(output);
            // Without /tokenid and /sub, jti must be a fresh GUID and sub the user name, which
            // matches because mono runs as the same user as the test.
            Assert.True(Guid.TryParse(payload.GetProperty("jti").GetString(), out _));
            Assert.Equal(Environment.UserName, payload.GetProperty("sub").GetString());
            foreach (var claim in new[] { "cnty", "chnl", "client" })
                Assert.False(payload.TryGetProperty(claim, out _), claim);
        }

        [Fact]
        public void HelpListsOptionsAndPrerequisites()
        {
            var (output, _) = Generate("/?");

            Assert.Contains("OPTIONS:", output);
            Assert.Contains("Custom claims list.", output);
            Assert.True(output.IndexOf("Custom claims list.") < output.IndexOf("USAGE:"));
            Assert.Contains(".NET Framework 4.8", output);
        }

        /// <summary>
        /// The cases are a missing required option, a value that does not convert to its option's
        /// type, a rejected token id, and a thumbprint absent from the test store, whose error must
        /// quote it.
        /// </summary>
        [Theory]
        [InlineData("/iss=i /aud=a /valid=60 /exp=300", "'cert'")]
        [InlineData("/cert=0123456789ABCDEF /iss=i /aud=a /valid=abc /exp=300", "'valid'")]
        [InlineData("/cert=0123456789ABCDEF /iss=i /aud=a /valid=60 /exp=300 /tokenid=abc", "Error - Invalid tokenid")]
        [InlineData("/cert=0123456789ABCDEF /iss=i /aud=a /valid=60 /exp=300", "0123456789ABCDEF")]
        public void ErrorGoesToStderrWithoutToken(string args, string message)
        {
            var (output, err) = Generate(args);

            Assert.Contains(message, err);
            Assert.Equal("", output);
        }
    }
}
