using System;
using System.IO;
using System.Xml.Serialization;
using GartaTec;
using TeltaLix;

namespace Cybebex
{
    /// <summary>
    /// Base of the alarm service's XML messages.
    /// </summary>
    public abstract class AlitsXml
    {
        public string SerializeXML()
        {
            var sw = new StringWriter();
            new XmlSerializer(GetType()).Serialize(sw, this);
            return sw.ToString();
        }
    }

    /// <summary>
    /// An alarm (or an update of it) for the alarm service: who, what, where and a photo.
    /// Without a coordinate the last known position of the user is sent.
    /// </summary>
    public class AlitsRequest : AlitsXml
    {
        public AlRequestType Type;
        public string Userid;
        public string Name;
        public string Latitude;
        public string Longitude;
        public string BatteryLevel;
        public DateTime Time;
        public byte[] Photo;

        public AlitsRequest()
        {
        }

        public AlitsRequest(AlRequestType type, Coordinate coordinate, byte[] photo)
        {
            MobComm.UserStatus me = StatusDataHandler.myuserstatus;
            Type = type;
            Userid = ConfClass.GetConfString(ConfClass.MYLICID);
            Name = me != null ? me.Name : null;
            Latitude = coordinate != null ? coordinate.y.ToString(System.Globalization.CultureInfo.InvariantCulture) : me != null ? me.gpslat : null;
            Longitude = coordinate != null ? coordinate.x.ToString(System.Globalization.CultureInfo.InvariantCulture) : me != null ? me.gpslong : null;
            BatteryLevel = me != null ? me.BatteryStatus : null;
            Time = DateTime.UtcNow;
            Photo = photo;
        }
    }

    /// <summary>The alarm service's answer: ok, or the error text in Resp.</summary>
    public class AlitsResponse : AlitsXml
    {
        public bool ok;
        public string Resp;

        public static AlitsResponse DeSerializeXML(string xml)
        {
            return (AlitsResponse)new XmlSerializer(typeof(AlitsResponse)).Deserialize(new StringReader(xml));
        }
    }
}
