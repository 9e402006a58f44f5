/*
 * Feeds each argument to its own step: ReadData parses the command file and the result is printed
 * as its code, or as the error text when the code is 0. SetBearerToken fills the client's
 * Authorization header, which is then printed. The JSON file is read as an AccountBalance and its
 * two balances are printed.
 */
using System;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using CIBApiDemoClient.Model;
using CytaTor;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Usage: Example &lt;command file&gt; &lt;token&gt; &lt;balance json file&gt;
        /// </summary>
        public static void Main(string[] args)
        {
            GetSourceXML source = new GetSourceXML();
            DataSet data = new DataSet();
            int command = source.ReadData(args[0], ref data);
            Console.WriteLine(command != 0 ? command.ToString() : source.Errordescription);

            HttpClient client = new HttpClient();
            client.SetBearerToken(args[1]);
            Console.WriteLine("Authorization: " + client.DefaultRequestHeaders.Authorization);

            // With default options JsonSerializer matches property names case-sensitively, so the
            // file's keys must match AccountBalance's property names exactly.
            AccountBalance balance = JsonSerializer.Deserialize<AccountBalance>(File.ReadAllText(args[2]));
            Console.WriteLine("AvailableBalance: " + balance.AvailableBalance);
            Console.WriteLine("CurrentBalance: " + balance.CurrentBalance);
        }
    }
}
