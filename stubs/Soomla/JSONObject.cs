// Stand-in for Soomla's JSONObject, as far as the code uses it: a JSON array of strings.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soomla
{
    public class JSONObject
    {
        private readonly JArray m_items = new JArray();

        public void Add(string str) { m_items.Add(str); }

        public override string ToString() { return m_items.ToString(Formatting.None); }
    }
}
