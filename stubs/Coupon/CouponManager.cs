// Stand-ins for the publisher's coupon server (CouponManager) and gift-event server
// (TimeEventManager). Coupons are checked against the table coupons.json beside this file, each
// code once per user (the used codes are kept in the servers' folder); the answers carry the
// server's error codes: IC unknown code, CUA used by this user, CEA expired, CUBU all uses taken.
// Gift events come from events.json beside this file, each delivered once per user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class CouponServerData
{
    public class Reward
    {
        public int compIdx;
        public int compCnt;
    }
}

public class DataServerEvent
{
    public string id;
    public CouponServerData.Reward[] compList;
}

static class ServerRecords
{
    public static string User
    {
        get { return Parse.ParseUser.CurrentUser?.Username ?? "guest"; }
    }

    public static JObject Table(string name)
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, name)));
    }

    static string RecordFile(string name)
    {
        return Path.Combine(Parse.ParseStore.Folder, name);
    }

    /// <summary>Records of the form key → users.</summary>
    public static Dictionary<string, List<string>> Load(string name)
    {
        string file = RecordFile(name);
        return File.Exists(file)
            ? JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(File.ReadAllText(file))
            : new Dictionary<string, List<string>>();
    }

    public static void Add(string name, string key)
    {
        Dictionary<string, List<string>> records = Load(name);
        if (!records.ContainsKey(key))
        {
            records[key] = new List<string>();
        }
        records[key].Add(User);
        File.WriteAllText(RecordFile(name), JsonConvert.SerializeObject(records, Formatting.Indented));
    }

    public static CouponServerData.Reward[] Rewards(JToken token)
    {
        return token.ToObject<CouponServerData.Reward[]>();
    }
}

public class CouponManager : MonoBehaviour
{
    public Action<CouponServerData.Reward[]> OnReward;
    public Action<string, string> OnFailed;

    public void CouponCheck(string couponCode)
    {
        JObject coupon = ServerRecords.Table("Coupon/coupons.json")[couponCode.Trim().ToUpperInvariant()] as JObject;
        List<string> users = null;
        ServerRecords.Load("coupons-used.json").TryGetValue(couponCode.Trim().ToUpperInvariant(), out users);
        users = users ?? new List<string>();
        if (coupon == null)
        {
            OnFailed?.Invoke("IC", "invalid coupon");
        }
        else if (users.Contains(ServerRecords.User))
        {
            OnFailed?.Invoke("CUA", "coupon already used");
        }
        else if (coupon["expire"] != null && DateTime.Parse((string)coupon["expire"], System.Globalization.CultureInfo.InvariantCulture) < DateTime.Now)
        {
            OnFailed?.Invoke("CEA", "coupon expired");
        }
        else if (coupon["limit"] != null && users.Count >= (int)coupon["limit"])
        {
            OnFailed?.Invoke("CUBU", "coupon used up");
        }
        else
        {
            ServerRecords.Add("coupons-used.json", couponCode.Trim().ToUpperInvariant());
            OnReward?.Invoke(ServerRecords.Rewards(coupon["rewards"]));
        }
    }
}

public class TimeEventManager : MonoBehaviour
{
    public event Action<DataServerEvent> OnHasEvent;

    public void CheckEvent()
    {
        Dictionary<string, List<string>> delivered = ServerRecords.Load("events-delivered.json");
        foreach (JProperty gift in ServerRecords.Table("Coupon/events.json").Properties())
        {
            if (delivered.TryGetValue(gift.Name, out List<string> users) && users.Contains(ServerRecords.User))
            {
                continue;
            }
            ServerRecords.Add("events-delivered.json", gift.Name);
            OnHasEvent?.Invoke(new DataServerEvent { id = gift.Name, compList = ServerRecords.Rewards(gift.Value["rewards"]) });
        }
    }
}
