using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Webhook
{
    //Posts messages to a Discord webhook (or its Slack-compatible endpoint, ".../slack")
    public class Discord
    {
        //Discord refuses longer messages, so longer ones are posted in parts
        const int maxMessageLength = 2000;

        private readonly string webhookUrl;
        private readonly string jsonOptions;

        //jsonOptions: a JSON object with the post's other fields, e.g. {"username":"..."}
        public Discord(string webhookUrl, string jsonOptions)
        {
            this.webhookUrl = webhookUrl;
            this.jsonOptions = jsonOptions;
        }

        public IEnumerator Post(string message)
        {
            if (message == null)
            {
                message = string.Empty;
            }

            for (int start = 0; start < message.Length || start == 0; start += maxMessageLength)
            {
                string part = message.Substring(start, Mathf.Min(maxMessageLength, message.Length - start));
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers["Content-Type"] = "application/json";

                WWW www = new WWW(webhookUrl, Encoding.UTF8.GetBytes(GetBody(part)), headers);
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning("Webhook post failed: " + www.error);
                    yield break;
                }
                if (message.Length == 0)
                {
                    yield break;
                }
            }
        }

        //The options' fields plus the message, under the field the endpoint reads
        string GetBody(string message)
        {
            string messageField = webhookUrl.EndsWith("/slack") ? "text" : "content";
            string body = string.IsNullOrEmpty(jsonOptions) ? string.Empty : jsonOptions.Trim();
            int closing = body.LastIndexOf('}');
            if (body.StartsWith("{") && closing > 0)
            {
                body = body.Substring(0, closing).TrimEnd();
                if (body.Length > 1)
                {
                    body += ",";
                }
            }
            else
            {
                body = "{";
            }
            return body + "\"" + messageField + "\":\"" + Escape(message) + "\"}";
        }

        static string Escape(string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u" + ((int)c).ToString("x4"));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            return builder.ToString();
        }
    }
}
