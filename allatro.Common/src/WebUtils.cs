/*
 * Sends HTTP POST requests and returns each reply's body as text. The two DoPost overloads build
 * the whole request body in memory, either as URL-encoded pairs or as multipart parts that include
 * file bytes read from disk. Both pass that body and its content type to Send. Send writes the
 * body with a fixed Content-Length and reads the reply as UTF-8. FileItem supplies each file
 * part's name, type and bytes. Nothing here catches network or file errors, so they reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace allatro.Common
{
    /// <summary>
    /// HTTP form posts; the answer's body comes back as text.
    /// </summary>
    public class WebUtils
    {
        /// <summary>
        /// Posts the fields as application/x-www-form-urlencoded (UTF-8).
        /// </summary>
        public string DoPost(string url, IDictionary<string, string> parameters)
        {
            // Pairs are joined in the dictionary's enumeration order. For example, {a: "x y", b:
            // null} gives "a=x%20y&b=".
            StringBuilder query = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                // The '&' goes only between pairs, so an empty dictionary sends an empty body with
                // Content-Length 0.
                if (query.Length > 0) query.Append('&');
                query.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
            }
            return Send(url, "application/x-www-form-urlencoded;charset=utf-8", Encoding.UTF8.GetBytes(query.ToString()));
        }

        /// <summary>
        /// Posts the fields and files as multipart/form-data.
        /// </summary>
        public string DoPost(string url, IDictionary<string, string> textParams, IDictionary<string, FileItem> fileParams)
        {
            // The boundary comes from the current clock ticks in hex, so each call gets a new one.
            // It must not occur inside any part's content.
            string boundary = "----allatro" + DateTime.Now.Ticks.ToString("x");
            MemoryStream body = new MemoryStream();
            foreach (KeyValuePair<string, string> pair in textParams)
            {
                // Each text part is the delimiter line, one header, a blank line and the value.
                // Names and values go in as given, with no escaping, encoded as UTF-8.
                Write(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, pair.Key, pair.Value));
            }
            foreach (KeyValuePair<string, FileItem> pair in fileParams)
            {
                Write(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                    boundary, pair.Key, pair.Value.FileName, pair.Value.MimeType));
                // The whole file is read into memory at this point and copied into the body.
                byte[] content = pair.Value.GetContent();
                body.Write(content, 0, content.Length);
                Write(body, "\r\n");
            }
            // The delimiter with a trailing "--" marks the end of the last part.
            Write(body, "--" + boundary + "--\r\n");
            return Send(url, "multipart/form-data; boundary=" + boundary, body.ToArray());
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// ContentLength has to be set before GetRequestStream; HttpWebRequest rejects changes once
        /// the request stream is open.
        /// </summary>
        private static string Send(string url, string contentType, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            // GetResponse throws a WebException for an error status. Otherwise the body is decoded
            // as UTF-8 whatever charset the reply declares.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// A file to upload.
    /// </summary>
    public class FileItem
    {
        private readonly FileInfo _fileInfo;

        public FileItem(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        public FileItem(string filePath)
            : this(new FileInfo(filePath))
        {
        }

        /// <summary>
        /// FileInfo.Name is the file name without its folder; it goes into the part's filename
        /// field.
        /// </summary>
        public string FileName { get { return _fileInfo.Name; } }

        /// <summary>
        /// Every file is sent as generic binary, whatever its extension.
        /// </summary>
        public string MimeType { get { return "application/octet-stream"; } }

        /// <summary>
        /// The file is read again on each call, so a file changed since the FileItem was built is
        /// sent as it is now.
        /// </summary>
        public byte[] GetContent()
        {
            return File.ReadAllBytes(_fileInfo.FullName);
        }
    }
}
