// Stand-in for the update web service that src's rexdirect client calls: it answers the SOAP call
// getREXDIRECTCurrentBuild(version, product) with a DataSet (table "Table": upgradebuild,
// downloadurl, beta, betacode) holding the rows of builds.csv for the product asked for.
// Start it with the address to listen on: mono updateservice.exe http://127.0.0.1:8731/
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

class Program {
    static readonly XNamespace service = "http://tempuri.org/";

    static void Main(string[] args) {
        var listener = new HttpListener();
        listener.Prefixes.Add(args[0]);
        listener.Start();
        Console.WriteLine("update service stand-in on " + args[0]);
        while (true) {
            HttpListenerContext context = listener.GetContext();
            try {
                string product = XDocument.Load(context.Request.InputStream).Descendants(service + "product").First().Value;
                reply(context.Response, 200, envelope(builds(product)));
            } catch (Exception ex) {
                reply(context.Response, 500, ex.Message);
            }
        }
    }

    /// <summary>
    /// The rows of builds.csv (product, upgradebuild, downloadurl, beta, betacode) for one product.
    /// </summary>
    static DataSet builds(string product) {
        var table = new DataTable("Table");
        foreach (string column in new[] { "upgradebuild", "downloadurl", "beta", "betacode" }) {
            table.Columns.Add(column);
        }
        foreach (string line in File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "builds.csv")).Skip(1)) {
            string[] fields = line.Split(',');
            if (fields[0] == product) {
                table.Rows.Add(fields[1], fields[2], fields[3], fields[4]);
            }
        }
        var set = new DataSet("NewDataSet");
        set.Tables.Add(table);
        return set;
    }

    /// <summary>
    /// The document/literal response: the DataSet's inline schema followed by its diffgram, whose
    /// rows stand in no namespace, as the schema says.
    /// </summary>
    static string envelope(DataSet set) {
        var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
        var schema = new StringBuilder();
        var diffgram = new StringBuilder();
        using (XmlWriter writer = XmlWriter.Create(schema, settings)) {
            set.WriteXmlSchema(writer);
        }
        using (XmlWriter writer = XmlWriter.Create(diffgram, settings)) {
            set.WriteXml(writer, XmlWriteMode.DiffGram);
        }
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + "<t:getREXDIRECTCurrentBuildResponse xmlns:t=\"http://tempuri.org/\"><t:getREXDIRECTCurrentBuildResult>" + schema + diffgram
            + "</t:getREXDIRECTCurrentBuildResult></t:getREXDIRECTCurrentBuildResponse></soap:Body></soap:Envelope>";
    }

    static void reply(HttpListenerResponse response, int status, string body) {
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        response.StatusCode = status;
        response.ContentType = "text/xml; charset=utf-8";
        // Mono's SOAP client cannot read a chunked reply, so the length is set before writing.
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
