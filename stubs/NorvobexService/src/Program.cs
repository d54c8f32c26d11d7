// 替身：执照服务（SOAP 1.1，http://tempuri.org/ 的 UpdateGSXX、UpdateJGDM），在 127.0.0.1 上用 HttpListener 应答。
// 用法：mono bin/NorvobexService.exe <端口> <数据目录>；数据目录中每个机构一个子目录（以统一社会信用代码或注册号命名）。
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace NorvobexService
{
    /// <summary>
    /// 执照服务替身的入口：监听端口，解析 SOAP 请求，交给 NorvobexHandler 作答
    /// </summary>
    public static class Program
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNs = "http://tempuri.org/";

        #region 入口
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("用法：NorvobexService.exe <端口> <数据目录>");
                return 2;
            }
            NorvobexHandler handler = new NorvobexHandler(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("NorvobexService listening on http://127.0.0.1:" + port + "/Service.asmx");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, handler);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("请求处理失败：" + ex.Message);
                }
            }
        }
        #endregion

        #region 请求和应答
        /// <summary>
        /// 取操作名（SOAPAction，缺省时取 Body 的第一个元素名），按本地元素名读出参数，写回 SOAP 应答
        /// </summary>
        private static void Answer(HttpListenerContext context, NorvobexHandler handler)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            string operation = (context.Request.Headers["SOAPAction"] ?? "").Trim('"', ' ');
            int status = 200;
            string result;
            try
            {
                doc.LoadXml(body);
                XmlNodeList bodies = doc.GetElementsByTagName("Body", SoapNs);
                if (operation == "" && bodies.Count > 0 && bodies[0].FirstChild != null)
                {
                    operation = bodies[0].FirstChild.LocalName;
                }
                operation = operation.Substring(operation.LastIndexOf('/') + 1);
                result = handler.Handle(operation, Field(doc, "UserName"), Field(doc, "CALX"),
                    Field(doc, "EncrytCert"), Field(doc, "SignData"), Field(doc, "NatureData"));
            }
            catch (Exception ex)
            {
                status = 500;
                result = ex.Message;
            }
            Console.WriteLine(operation + " -> " + (result.Length > 80 ? result.Substring(0, 80) + "..." : result));

            StringBuilder xml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                if (status == 200)
                {
                    w.WriteStartElement(operation + "Response", ServiceNs);
                    w.WriteElementString(operation + "Result", ServiceNs, result);
                    w.WriteEndElement();
                }
                else
                {
                    w.WriteStartElement("soap", "Fault", SoapNs);
                    w.WriteElementString("faultcode", "soap:Server");
                    w.WriteElementString("faultstring", result);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// 请求中第一个本地名为 name 的元素的文本；没有该元素时为 null
        /// </summary>
        private static string Field(XmlDocument doc, string name)
        {
            XmlNode node = doc.SelectSingleNode("//*[local-name()='" + name + "']");
            return node == null ? null : node.InnerText;
        }
        #endregion
    }
}
