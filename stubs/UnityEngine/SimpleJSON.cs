// Stand-in for the SimpleJSON library: JSONNode handed on to Newtonsoft.Json's JToken.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token;

        public JSONNode(JToken token)
        {
            this.token = token;
        }

        public JSONNode this[string key] => new JSONNode(token?[key]);

        /// <summary>
        /// A value that is not a number throws here, whereas SimpleJSON itself gives 0.
        /// </summary>
        public int AsInt => token != null && token.Type != JTokenType.Null ? (int)token : 0;

        public static explicit operator string(JSONNode node)
        {
            return node?.token?.Type == JTokenType.Null ? null : (string)node?.token;
        }
    }
}
