using System;

using System.IO;
using System.Data;

namespace CytaTor
{
    public class GetSourceXML
    {
        public string Errordescription = "";

        /// <summary>
        /// Returns 0 on any failure with the reason in Errordescription, otherwise 1 to 5 for the
        /// command in the first row of the first table.
        /// </summary>
        public int ReadData(string FilePathAndName, ref DataSet DataSetForImport)
        {
            // ფაილი დგება გერმანული სამონტაჟო პროგრამის მიერ და იქ მხოლოდ ერთი ცხრილია.
            // If File not exist Return 0

            if (!File.Exists(FilePathAndName))
            {
                Errordescription = "ფაილი [DorvotroBank.xml] ვერ მოიძებნა" + "\r\n" + "File [DorvotroBank.xml] not found." +
                    "\r\n" + FilePathAndName;
                return 0;
            }

            // Tables, relations and constraints are removed so ReadXml infers the schema from this
            // file alone; with a null DataSet the ReadXml call below throws.
            if (DataSetForImport != null)
            {
                // first clear DataSet
                DataSetForImport.Reset();
            }

            // load XML file
            try
            {
                DataSetForImport.ReadXml(FilePathAndName);
            }
            catch (Exception e)
            {
                Errordescription = "Error in read [" + FilePathAndName + "] file." + "\r\n" + e.Message;
                return 0;
            }


            // check Bank and Command exist
            if (DataSetForImport.Tables.Count == 0 || DataSetForImport.Tables[0].Rows.Count == 0
                || !DataSetForImport.Tables[0].Columns.Contains("Bank") || !DataSetForImport.Tables[0].Columns.Contains("Command"))
            {
                Errordescription = "File [" + FilePathAndName + "] has no Bank or Command.";
                return 0;
            }

            // check bank name
            if (DataSetForImport.Tables[0].Rows[0]["Bank"].ToString().ToUpper() != "BOG")
            {
                Errordescription =
                    "ფაილი [DorvotroBank.xml] არ არის გაკუთნილი საქართველოს ბანკისთვის!" + "\n"
                    + "File [DorvotroBank.xml] is not for Bank of Georgia! " + "\r\n"
                    + " Contents is [" + DataSetForImport.Tables[0].Rows[0]["Bank"].ToString().ToUpper() + "]";
                return 0;
            }

            // Command matching is case-sensitive; accelerated and plain variants share one code.
            switch (DataSetForImport.Tables[0].Rows[0]["Command"].ToString())
            {
                case ("Statement"): return 1;
                case ("GetCurrencyRate"): return 2;
                case ("PaymentGELAccelerated"): return 3;
                case ("PaymentGEL"): return 3;
                case ("PaymentGELBulkAccelerated"): return 4;
                case ("PaymentGELBulk"): return 4;
                case ("PaymentForeign"): return 5;
                default:
                    Errordescription =
                        "გაურკვეველი ბრძანება!" + "\n"
                        + "Unrecognize command [" + DataSetForImport.Tables[0].Rows[0]["Command"].ToString().ToUpper() + "]";
                    return 0;
            }
        }
    }
}
