// Stands in for the rank server (score/getListV2, uploadScore; kept in rank-server.json in the server's folder) and the Firebase Cloud Functions uploadAndroidSyncData, sendGift and checkFriends: answers from what was uploaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Firebase.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    static class SocialServer
    {
        const long Week = 7 * 24 * 3600;

        /// <summary>A device's week: its last row and the score it gained from each baseline (lastScore) it uploaded from.</summary>
        sealed class Entry
        {
            public JObject Row;
            public Dictionary<string, int> Gains = new Dictionary<string, int>();
        }

        static string Saved => Path.Combine(GameServer.CloudFolder, "rank-server.json");

        static Dictionary<long, Dictionary<string, Entry>> weeks;

        /// <summary>Each week's entries (by the week's first second, Monday 00:00) by device id.</summary>
        static Dictionary<long, Dictionary<string, Entry>> Weeks => weeks ??= File.Exists(Saved)
            ? JsonConvert.DeserializeObject<Dictionary<long, Dictionary<string, Entry>>>(File.ReadAllText(Saved))
            : new Dictionary<long, Dictionary<string, Entry>>();

        static long Seconds => new DateTimeOffset(GameServer.Now()).ToUnixTimeSeconds();

        /// <summary>1970-01-05 (second 345600) was a Monday.</summary>
        static long WeekStart(long seconds) => seconds - ((seconds - 345600) % Week + Week) % Week;

        /// <summary>
        /// row: the player's fields, "lastScore" (their total at their last stored upload) and "score" (gained since). A new
        /// upload from the same baseline replaces the gain it told before, so a resend is not counted twice.
        /// </summary>
        internal static (int, byte[]) UploadScore(Request r)
        {
            JObject row = JObject.Parse(r.Fields["row"]);
            long week = WeekStart(Seconds);
            if (!Weeks.TryGetValue(week, out var entries))
            {
                Weeks[week] = entries = new Dictionary<string, Entry>();
            }
            string id = (string)row["deviceId"];
            if (!entries.TryGetValue(id, out Entry entry))
            {
                entries[id] = entry = new Entry();
            }
            entry.Gains[(string)row["lastScore"] ?? ""] = (int)row["score"];
            row.Remove("lastScore");
            entry.Row = row;
            File.WriteAllText(Saved, JsonConvert.SerializeObject(Weeks));
            return Json(new { code = 200, msg = "ok" });
        }

        /// <summary>This week's and last week's entries by score, the asking device's places (0: not listed) and the week's start.</summary>
        internal static (int, byte[]) GetList(Request r)
        {
            long now = Seconds, week = WeekStart(now);
            r.Fields.TryGetValue("deviceId", out string id);
            List<JObject> current = Ranked(week), last = Ranked(week - Week);
            return Json(new
            {
                code = 200,
                data = new
                {
                    currentLists = current,
                    lastWeekLists = last,
                    time = now,
                    myRanking = current.FindIndex(e => (string)e["deviceId"] == id) + 1,
                    lastWeekRanking = last.FindIndex(e => (string)e["deviceId"] == id) + 1,
                    refersTime = week,
                }
            });
        }

        static List<JObject> Ranked(long week)
        {
            if (!Weeks.TryGetValue(week, out var entries))
            {
                return new List<JObject>();
            }
            return entries.Values.Select(e => new JObject(e.Row) { ["score"] = e.Gains.Values.Sum().ToString() }).OrderByDescending(e => (int)e["score"]).ToList();
        }

        /// <summary>msg: a player's sync data, stored at AndroidSyncData/&lt;its UserId&gt;.</summary>
        internal static (int, byte[]) UploadSyncData(Request r)
        {
            string msg = r.Fields["msg"];
            FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/" + (string)JObject.Parse(msg)["UserId"]).SetRawJsonValueAsync(msg);
            return Json(new { code = 200, msg = "ok" });
        }

        /// <summary>
        /// fromid, toid, type, count: files a gift in the receiver's list (androidGift/&lt;toid&gt;) with the sender's name and
        /// picture from their record; a NormalGift is of type "1", the kind the inbox lists. A count below one files nothing.
        /// </summary>
        internal static (int, byte[]) SendGift(Request r)
        {
            if (int.TryParse(r.Fields["count"], out int count) && count > 0)
            {
                var database = FirebaseDatabase.DefaultInstance;
                JObject from = JObject.Parse(database.GetReference("androidUserInfo/" + r.Fields["fromid"]).GetValueAsync().Result.GetRawJsonValue() ?? "{}");
                DatabaseReference inbox = database.GetReference("androidGift/" + r.Fields["toid"]);
                JArray gifts = JArray.Parse(inbox.GetValueAsync().Result.GetRawJsonValue() ?? "[]");
                gifts.Add(JObject.FromObject(new
                {
                    id = Guid.NewGuid().ToString("N"),
                    type = r.Fields["type"] == "NormalGift" ? "1" : "2",
                    count = count.ToString(),
                    time = Seconds.ToString(),
                    fromfbid = r.Fields["fromid"],
                    fromfbName = (string)from["name"],
                    fromfbPhotoUrl = (string)from["photoUrl"],
                }));
                inbox.SetRawJsonValueAsync(gifts.ToString(Formatting.None));
            }
            return Json(new { code = 200, msg = "ok" });
        }

        /// <summary>fbid, friends (the player's entry, then invitable contacts): answers the contacts who have no record (androidUserInfo/&lt;id&gt;), the robots, by id.</summary>
        internal static (int, byte[]) CheckFriends(Request r)
        {
            var robots = JArray.Parse(r.Fields["friends"]).Skip(1)
                .Where(f => !FirebaseDatabase.DefaultInstance.GetReference("androidUserInfo/" + (string)f["id"]).GetValueAsync().Result.Exists)
                .GroupBy(f => (string)f["id"]).ToDictionary(g => g.Key, g => g.First());
            return (200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(robots)));
        }

        static (int, byte[]) Json(object value) => (200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
    }
}
