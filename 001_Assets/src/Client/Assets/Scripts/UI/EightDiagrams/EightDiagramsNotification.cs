/*
 * Requests the widget's state at startup, and turns the remaining-seconds field of a state reply
 * into the minute count stored in Global.eightDiagramsLeftMin.
 */
using System;
using Logic;
using DataStore;
using System.Xml.Serialization;
using UnityEngine;
internal class EightDiagramsNotification
{
    public static void ApplicationStart()
    {
        // request magical data
        Global.mInterClient.IconTalk("bagua", string.Empty, "100");
    }
    /// <summary>
    /// 解析相关时间的数据
    /// </summary>
    /// <param name="msg"></param>
    public static void ParseMsg(string msg)
    {
        if (msg.Contains("<bagua>"))
        {
            var data = EightDiagramsMsg.ParseUIShowXml(msg);
            if (data != null)
            {
                var totalTS = 21600; // in seconds
                // Elapsed seconds are the total minus the time left, floored at zero. With 21000 s
                // left, 600 s have passed and 600 / 60 + 1 = 11 is stored.
                var passedTS = (int)(totalTS - data.leftTimeSec);
                if (passedTS < 0)
                    passedTS = 0;
                Global.eightDiagramsLeftMin = passedTS / 60 + 1;
            }
        }
    }
}
