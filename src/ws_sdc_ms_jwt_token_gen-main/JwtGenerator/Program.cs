/*
 * Turns command-line options into a signed JWT printed on standard output. getCmdLineArgs
 * configures a FluentCommandLineParser that fills an ApplicationArguments object. Main then
 * handles help and parse errors, checks the optional token id, and copies each argument onto an
 * SdcJwtToken. Finally it asks that token for the JWT and strips the "Bearer " prefix. Failures
 * are written to standard error, and Main returns void, so the exit code stays 0 unless something
 * else sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fclp;
using Sdc.Esb.Security;
using System.Reflection;
using System.Runtime.Versioning;

namespace JwtGenerator
{
    class Program
    {   
        static void Main(string[] args)  {

            // Builds the banner from the process name and assembly version, in the form
            // "JwtGenerator - V.x.y.z".
            var ProcessInfo = System.Diagnostics.Process.GetCurrentProcess().ProcessName + " - V." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // This branch does not return, so execution falls through to parsing, which prints the
            // option list and usage text when the parser reports help.
            if (args.Length==1 && args[0] == "/?") { 
                Console.Out.WriteLine("{0}{1}", Environment.NewLine,ProcessInfo);
                Console.Out.WriteLine("\nA commandline tool to generate a JWT.");
                Console.Out.WriteLine("\nOPTIONS:");
                
            }

            // When parsing fails, the second item is a fresh, empty ApplicationArguments, so the
            // HasErrors check below must run before any argument is used.
            var res = getCmdLineArgs(args);
            ICommandLineParserResult parse_result = res.Item1;
            ApplicationArguments arguments = res.Item2;
            
            if (parse_result.HelpCalled) {


                // The framework display name read from the assembly attribute is listed as a
                // prerequisite in the help text.
                var targetFramework = Assembly
                 .GetExecutingAssembly()
                 .GetCustomAttributes(typeof(TargetFrameworkAttribute), false)
                 .SingleOrDefault() as TargetFrameworkAttribute;

                Console.Out.WriteLine("USAGE:\n");
                Console.Out.WriteLine("JwtGenerator.exe  [/?]\n"+
                                      "\t\t  [/tokenid=GUID]\n"+
                                      "\t\t  /cert=CERT-THUMBPRINT\n" +
                                      "\t\t  /cnty=COUNTRY\n" +
                                      "\t\t  /chnl=CHANNEL\n" +
                                      "\t\t  /iss=ISSUER\n" +
                                      "\t\t  /aud=AUDIENCE\n" +
                                      "\t\t  /client=CLIENT|REGNR\n" +
                                      "\t\t  [/sub=USER|CALLER]\n"+
                                      "\t\t  /valid=SECS-BEFORE\n" +
                                      "\t\t  /exp=SECS-TIL-EXPIRE\n"+
                                      "\t\t  /custom=CUSTOM_CLAIMS_LIST\n");

                Console.Out.WriteLine("EXAMPLE:\n");
                Console.Out.WriteLine("JwtGenerator.exe /cert=CERT-THUMBPRINT /cnty=DK /chnl=test /iss=testIss /aud=testAud /client=9999 /sub=T1234567 /valid=60 /exp=300 /custom=claim1=val1|claim2=val2\n");

                Console.Out.WriteLine("prerequisites:\n\n" + targetFramework.FrameworkDisplayName + "\nAn installed certificate with private key\n");

                return;

            }


            if (parse_result.HasErrors) {
                Console.Error.WriteLine("Error input arguments.{0}Error:{0}{1}", 
                    Environment.NewLine, parse_result.ErrorText);
                return;
            }


            SdcJwtToken jwt = new SdcJwtToken();
            jwt.UseJwtConfig = false;
            jwt.UseJwtSoapBodySigning = false;


            // The token id is optional and is only set when given. Guid.ToString normalises the
            // input, so "{0F8FAD5B-D9CB-469F-A165-70867728950E}" becomes
            // "0f8fad5b-d9cb-469f-a165-70867728950e".
            if (!string.IsNullOrEmpty(arguments.JwtTokenid)) {

                Guid tokenGuid;
                if (Guid.TryParse(arguments.JwtTokenid, out tokenGuid))
                {
                    jwt.JwtTokenid = tokenGuid.ToString();
                }
                else {
                    Console.Error.WriteLine("Error - Invalid tokenid '{0}'- must be a valid GUID", arguments.JwtTokenid);
                    return;
                }
                
            }
            

            jwt.JwtCertificateThumbprint = arguments.JwtCertificateThumbprint;
            jwt.JwtCountry = arguments.JwtCountry;
            jwt.JwtChannel = arguments.JwtChannel;
            jwt.JwtIssuerName = arguments.JwtIssuerName;
            jwt.JwtAudience = arguments.JwtAudience;
            jwt.JwtClient = arguments.JwtClient;
            // The /sub option maps onto the token's JwtUser property.
            jwt.JwtUser = arguments.JwtSub;
            // /valid feeds JwtValidBeforeSecs and /exp feeds JwtValidAfterSecs.
            jwt.JwtValidBeforeSecs = arguments.JwtValidBeforeSecs;
            jwt.JwtValidAfterSecs = arguments.JwtValidAfterSecs;
            // Passes the sorted name/value pairs that the JwtCustomClaimsList setter built from
            // /custom.
            jwt.addClaims(arguments.JwtCustomClaims);

            try {

                // get the jwt signed with the configured certificate, without the "Bearer " prefix.
                string token =jwt.getToken("").Replace("Bearer ", "");
                Console.Out.WriteLine(token);

            }
            catch (Exception ex) {
                // Only the exception message is printed; no token is written.
                Console.Error.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Registers every /name=value option against an ApplicationArguments property, parses the
        /// arguments, and returns the parse result together with the filled object.
        /// </summary>
        private static Tuple<ICommandLineParserResult,ApplicationArguments> getCmdLineArgs(string[] args) {

            ApplicationArguments args_value = new ApplicationArguments();

            var p = new FluentCommandLineParser<ApplicationArguments>();

            // The parser's generated option descriptions are printed through this callback, and
            // the result's HelpCalled is set for Main.
            p.SetupHelp("?", "help").Callback(text => { Console.WriteLine(text); });

            p.Setup(arg => arg.JwtTokenid)
                .As("tokenid")
                .WithDescription("The tokenId to use. Must be valid GUID string. Example: /tokenid=[GUID] (OPT)");

            p.Setup(arg => arg.JwtCertificateThumbprint)
                .As("cert")
                .Required()
                .WithDescription("The signing certificate thumbprint value. Example: /cert=[Cert thumbprint]");

            p.Setup(arg => arg.JwtCountry)
                .As("cnty")
                .WithDescription("Country(cnty) claim value. Example: /cnty=DK (OPT)");

            p.Setup(arg => arg.JwtChannel)
                .As("chnl")
                .WithDescription("Channel(chnl) claim value. Example: /chnl=test (OPT)");

            p.Setup(arg => arg.JwtIssuerName)
                .As("iss")
                .Required()
                .WithDescription("Issuer(iss) claim value. Example: /iss=ExampleTest");

            p.Setup(arg => arg.JwtAudience)
                .As("aud")
                .Required()
                .WithDescription("Audience(aud) claim value. Example: /aud=urn:Example-Test");

            p.Setup(arg => arg.JwtClient)
                .As("client")
                .WithDescription("Client claim value. Example: /client=[RegNr] (OPT)");

            p.Setup(arg => arg.JwtSub)
                .As("sub") 
                .WithDescription("Subject(sub) claim value. Defaults to application user. Example: /sub=[UserId|CallerId] (OPT)");

            // The value is in seconds; in the example, 60 goes to JwtValidBeforeSecs.
            p.Setup(arg => arg.JwtValidBeforeSecs)
                .As("valid")
                .Required()
                .SetDefault(120)
                .WithDescription("Valid before seconds - to set nbf claim value. Example: /valid=60 (default=120)");

            p.Setup(arg => arg.JwtValidAfterSecs)
                .As("exp")
                .Required()
                .SetDefault(300)
                .WithDescription("Expire time in seconds - to set exp claim value. Example: /exp=120 (default=300)");

            // Assigning this property runs the JwtCustomClaimsList setter, which parses the string
            // into JwtCustomClaims.
            p.Setup(arg => arg.JwtCustomClaimsList)
                .As("custom")
                .SetDefault("")
                .WithDescription("Custom claims list. Seperator = '|'. Example: /claims:claim1=val1|claim2=val2|claim3=val3");

            var result = p.Parse(args);

            // p.Object is taken only on success, so callers never see a partly filled object.
            if (!result.HasErrors) {
                args_value = p.Object; // will only assign if parsing is successful
            }

            return new Tuple<ICommandLineParserResult,ApplicationArguments>(result, args_value);

        }

   
        }

    /// <summary>
    /// Target object for the parser: each string or int property receives one option value.
    /// </summary>
    public class ApplicationArguments {

        public string JwtTokenid { get; set; }
        public string JwtCertificateThumbprint { get; set; }
        public string JwtCountry { get; set; }
        public string JwtChannel { get; set; }
        public string JwtIssuerName { get;  set; }
        public string JwtAudience { get; set; }
        public string JwtClient { get; set; }
        public string JwtSub { get; set; }
        public int JwtValidBeforeSecs { get; set; }
        public int JwtValidAfterSecs { get; set; }
        
        /// <summary>
        /// Filled only by the JwtCustomClaimsList setter, which replaces the whole list on every
        /// assignment.
        /// </summary>
        public SortedList<string, string> JwtCustomClaims { set; get;  }
        public string JwtCustomClaimsList {
            set {
                // Pairs are separated by '|', so "claim1=val1|claim2=val2" yields two candidates.
                var claims_tmp = value.Split('|');
                JwtCustomClaims = new SortedList<string, string>();

                foreach (var claim_tmp in claims_tmp) {
                    var claim = claim_tmp.Split('=');
                    // A piece is kept only if it has exactly one '=', so "a=b=c" and "flag" are
                    // dropped. Pieces with an empty name or value, such as "a=", are also skipped.
                    if (claim.Length == 2) {
                        var cname = claim[0];
                        var cvalue = claim[1];
                        if (!string.IsNullOrEmpty(cname) && !string.IsNullOrEmpty(cvalue))
                            JwtCustomClaims.Add(cname, cvalue);

                    }
                   

                }

           
            }
            // Rebuilds the '|'-joined string in key order, so setting "b=2|a=1" reads back as
            // "a=1|b=2".
            get
            {
                string result = "";
                foreach (KeyValuePair<string, string> claimset in JwtCustomClaims)
                {
                    if (result.Length > 0) result += "|";
                    result += claimset.Key + "=" + claimset.Value;
                }



                return result;
            } 



        }
    
    }
}
