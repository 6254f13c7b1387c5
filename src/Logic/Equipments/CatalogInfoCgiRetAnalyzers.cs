/*
 * Turns the key=value answers of six catalog information CGIs into result objects. Each class
 * overrides Create, which gets the call's result and the answer's pairs and builds one data object
 * from them. The HDR and network microphone answers go through a shared channel reader with their
 * own key prefix; the summer time, terminal, server node and failover answers are read key by key
 * here. Malformed values in the summer time and terminal answers raise exceptions instead of
 * changing the result code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The HDR information CGI: the channels ch1, ch2...</summary>
    public class HdrInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            // The prefix "ch" picks the channel keys out of the answer.
            return new HdrInfoData(result, ReadChannels(values, "ch"));
        }
    }

    /// <summary>The summer time CGI: on1/off1 to on10/off10 as yyyy-MM-ddTHH:mm:ss.</summary>
    public class SummerInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            SummerInfoItem item = new SummerInfoItem();
            for (int i = 0; i < SummerInfoItem.PeriodCount; i++)
            {
                // Keys are numbered from 1 but the arrays from 0, so index 0 reads "on1" and
                // "off1".
                item.OnDateTime[i] = ReadDateTime(Value(values, "on" + (i + 1)));
                item.OffDateTime[i] = ReadDateTime(Value(values, "off" + (i + 1)));
            }
            return new SummerInfoData(result, item);
        }

        private static DateTime? ReadDateTime(string value)
        {
            // A missing key gives a null, meaning no period; text not exactly in the sortable "s"
            // pattern throws FormatException.
            return value == null ? (DateTime?)null : DateTime.ParseExact(value, "s", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The alarm terminal CGI: terminal1 to terminal32, each a comma-separated list of camera numbers (1 to 128).</summary>
    public class TerminalInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            TerminalInfoData terminalInfo = new TerminalInfoData(result);
            for (int i = 0; i < TerminalInfoData.TerminalCount; i++)
            {
                string cameras = Value(values, "terminal" + (i + 1));
                if (cameras == null)
                {
                    continue;
                }
                // Both masks are cleared before bits are OR-ed in, so they hold only the cameras
                // listed in this answer.
                terminalInfo.Items[i] = 0;
                terminalInfo.ItemsOver64[i] = 0;
                foreach (string camera in cameras.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Text that is not a number throws here, and the whole answer fails to read.
                    int number = int.Parse(camera, CultureInfo.InvariantCulture);
                    if (number < 1 || number > 128)
                    {
                        throw new FormatException("camera number out of range: " + camera);
                    }
                    // Example "3,66": camera 3 sets bit 2 of Items (value 4), and camera 66 sets
                    // bit 1 of ItemsOver64 (value 2). The shifted 1 is a long, because an int
                    // shift would wrap counts past 31. Camera 64 uses bit 63, the sign bit.
                    if (number <= 64)
                    {
                        terminalInfo.Items[i] |= 1L << (number - 1);
                    }
                    else
                    {
                        terminalInfo.ItemsOver64[i] |= 1L << (number - 65);
                    }
                }
            }
            return terminalInfo;
        }
    }

    /// <summary>The server node CGI: node1, node2... the addresses of the nodes.</summary>
    public class ServerNodeInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            Collection<string> nodes = new Collection<string>();
            // Reading stops at the first missing number, so node1, node2 and node4 give only two
            // nodes.
            for (int i = 1; values.ContainsKey("node" + i); i++)
            {
                nodes.Add(values["node" + i]);
            }
            return new ServerNodeInfoData(result, nodes);
        }
    }

    /// <summary>The network microphone CGI: the channels mic1, mic2...</summary>
    public class NetworkMicInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            // The same channel reader as HDR, with the prefix "mic".
            return new NetworkMicInfoData(result, ReadChannels(values, "mic"));
        }
    }

    /// <summary>The failover CGI: mode (0 when the recorder gives none).</summary>
    public class FailOverInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            return new FailOverInfoData(result, IntValue(values, "mode", 0));
        }
    }
}
