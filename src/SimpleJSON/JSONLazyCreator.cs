namespace SimpleJSON
{
    // what a missing key or index returns: an empty value until something is set into it
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
            m_Key = null;
        }
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        // attach the created node to the parent: under its key, or appended to an array
        private void Set(JSONNode aVal)
        {
            if (m_Key == null)
                m_Node[m_Node.Count] = aVal;
            else
                m_Node[m_Key] = aVal;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                JSONArray tmp = new JSONArray();
                tmp.Add("", value);
                Set(tmp);
            }
        }
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                JSONClass tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }
    }
    // End of JSONLazyCreator
}
