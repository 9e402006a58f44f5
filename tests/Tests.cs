/*
 * Exercises GetSourceXML.ReadData and the HttpClient SetBearerToken extension with xUnit. Each
 * ReadData test writes XML to a temp file, passes a DataSet by ref and checks the result: a
 * command code from 1 to 5 on success, or 0 with the reason left in Errordescription. The bearer
 * test replaces the network with a handler that records each request's Authorization header.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CytaTor;
using Xunit;

namespace Tests
{
    public class GetSourceXMLTests
    {
        private static string Write(string xml)
        {
            // GetTempFileName creates an empty file, which WriteAllText then overwrites.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Builds a document with one Order row that holds Bank and Command; values are
        /// concatenated without escaping, so they must be plain text.
        /// </summary>
        private static string Order(string bank, string command)
        {
            return "<DorvotroBank><Order><Bank>" + bank + "</Bank><Command>" + command + "</Command></Order></DorvotroBank>";
        }

        /// <summary>
        /// Bank is accepted in any case (bog, Bog), and each Accelerated command shares its code
        /// with the plain variant, e.g. PaymentGELAccelerated gives 3 like PaymentGEL.
        /// </summary>
        [Theory]
        [InlineData("BOG", "Statement", 1)]
        [InlineData("bog", "GetCurrencyRate", 2)]
        [InlineData("Bog", "PaymentGEL", 3)]
        [InlineData("BOG", "PaymentGELAccelerated", 3)]
        [InlineData("BOG", "PaymentGELBulk", 4)]
        [InlineData("BOG", "PaymentGELBulkAccelerated", 4)]
        [InlineData("BOG", "PaymentForeign", 5)]
        public void ReadData_ReturnsCommandCode(string bank, string command, int expected)
        {
            DataSet data = new DataSet();
            Assert.Equal(expected, new GetSourceXML().ReadData(Write(Order(bank, command)), ref data));
        }

        /// <summary>
        /// The second file uses a different row element (Payment, not Order) but must still yield
        /// 5, so a reused reader and DataSet must take the new file's table rather than keep the
        /// first one.
        /// </summary>
        [Fact]
        public void ReadData_SameDataSetTakesEachFilesSchema()
        {
            GetSourceXML source = new GetSourceXML();
            DataSet data = new DataSet();
            Assert.Equal(1, source.ReadData(Write(Order("BOG", "Statement")), ref data));
            string payment = "<a><Payment><Bank>BOG</Bank><Command>PaymentForeign</Command></Payment></a>";
            Assert.Equal(5, source.ReadData(Write(payment), ref data));
        }

        /// <summary>
        /// A null DataSet is reported as a failed read returning 0, not thrown.
        /// </summary>
        [Fact]
        public void ReadData_NullDataSetReturnsReadError()
        {
            GetSourceXML source = new GetSourceXML();
            DataSet data = null;
            Assert.Equal(0, source.ReadData(Write(Order("BOG", "Statement")), ref data));
            Assert.Contains("Error in read", source.Errordescription);
        }

        /// <summary>
        /// Covers a missing file, unclosed XML, a row with no Bank, an unknown bank echoed in
        /// brackets, and a lowercase command, which is rejected and echoed upper-cased.
        /// </summary>
        [Theory]
        [InlineData(null, "not found")]
        [InlineData("<a><b>", "Error in read")]
        [InlineData("<a><b><Command>Statement</Command></b></a>", "has no Bank or Command")]
        [InlineData("<a><b><Command>Statement</Command><Bank>TBC</Bank></b></a>", "Contents is [TBC]")]
        [InlineData("<a><b><Bank>BOG</Bank><Command>statement</Command></b></a>", "Unrecognize command [STATEMENT]")]
        public void ReadData_ReturnsZeroWithReason(string xml, string reason)
        {
            // A null case gets a random name in the temp folder that is never created, which gives
            // the not-found path.
            string path = xml == null ? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) : Write(xml);
            GetSourceXML source = new GetSourceXML();
            DataSet data = new DataSet();
            Assert.Equal(0, source.ReadData(path, ref data));
            Assert.Contains(reason, source.Errordescription);
        }
    }

    public class HttpClientExtensionsTests
    {
        /// <summary>
        /// Records each request's Authorization header and answers with an empty response, so no
        /// request leaves the process.
        /// </summary>
        private class RecordingHandler : HttpMessageHandler
        {
            public readonly List<string> Headers = new List<string>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // This throws if a request has no Authorization header; ToString gives scheme and
                // parameter, e.g. "Bearer first".
                Headers.Add(request.Headers.Authorization.ToString());
                return Task.FromResult(new HttpResponseMessage());
            }
        }

        /// <summary>
        /// Expects the header to persist across requests and a second call to replace it rather
        /// than add to it.
        /// </summary>
        [Fact]
        public async Task SetBearerToken_ReplacesHeaderForLaterRequests()
        {
            RecordingHandler handler = new RecordingHandler();
            HttpClient client = new HttpClient(handler);
            client.SetBearerToken("first");
            await client.GetAsync("http://localhost/");
            await client.GetAsync("http://localhost/");
            client.SetBearerToken("second");
            await client.GetAsync("http://localhost/");
            Assert.Equal(new[] { "Bearer first", "Bearer first", "Bearer second" }, handler.Headers);
        }
    }
}
