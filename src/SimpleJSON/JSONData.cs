namespace SimpleJSON
{
    // a string, number, true, false or null, kept as its text
    public class JSONData : JSONNode
    {
        private string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; }
        }
    }
    // End of JSONData
}
