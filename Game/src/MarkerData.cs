/*
 * Holds one marker's fields, filled either from a JSON record or directly from values;
 * MapBoxMarker reads it for position, labels and its click link.
 */
using Mapbox.Utils;
public class MarkerData
{
    public string ID;
    public string No;
    public string Type;
    public string idnfr;
    public string Title;
    public string Address;
    public string Tel;
    public string Category;
    public string ano;
    public int distance;
    public string point;
    public int RewardCoupon;

    public Vector2d GPSPosition;
    /// <summary>
    /// The numeric id becomes text, distance is truncated to an int, idnfr is empty when the JSON
    /// value is null, and lat and lng become x and y.
    /// </summary>
    public MarkerData(JSONObject m_json)
    {
        ID = m_json.GetField("id").n.ToString();
        No = m_json.GetField("no").str;
        Type = m_json.GetField("typ").str;
        idnfr = !m_json.GetField("idnfr").IsNull ? m_json.GetField("idnfr").str : string.Empty;
        Title = m_json.GetField("nm").str;
        Address = m_json.GetField("addr").str;
        Tel = m_json.GetField("tel").str;
        Category = m_json.GetField("cat").str;
        ano = m_json.GetField("ano").str;
        distance = (int)m_json.GetField("distance").n;
        GPSPosition = new Vector2d(m_json.GetField("lat").n, m_json.GetField("lng").n);
        point = m_json.GetField("rwd").str;
    }
    /// <summary>
    /// Only position, number, title, address, phone, category (as numeric text) and reward are set;
    /// the other strings stay null and distance stays 0.
    /// </summary>
    public MarkerData(double x, double y, int m_No, string m_Title, string m_address, string m_phone, int m_category, int Reward)
    {
        GPSPosition = new Vector2d(x, y);
        No = m_No.ToString();
        Title = m_Title;
        Address = m_address;
        Tel = m_phone;
        Category = m_category.ToString();
        RewardCoupon = Reward;
    }
    public Vector2d GetGPSPosition()
    {
        return GPSPosition;
    }
}
