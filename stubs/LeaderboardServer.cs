// Stand-in for the game's leaderboard server, not the server: it serves a period's top list from
// the JSON file that the LEADERBOARD_FILE setting names (README), such as
// {"day": [{"name": "Ann", "score": 120, "level": 3}, ...]}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public static class LeaderboardServer
{
    private const int TOP_SIZE = 100;

    // The period's players, best score first, at most a hundred; numbers come boxed as long, as a
    // JSON parser yields them.
    public static List<Dictionary<string, object>> GetTop(string period)
    {
        List<Dictionary<string, object>> players = new List<Dictionary<string, object>>();
        using (JsonDocument file = JsonDocument.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("LEADERBOARD_FILE"))))
        {
            foreach (JsonElement player in file.RootElement.GetProperty(period).EnumerateArray())
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                foreach (JsonProperty field in player.EnumerateObject())
                {
                    data[field.Name] = field.Value.ValueKind == JsonValueKind.Number ? (object)field.Value.GetInt64() : field.Value.GetString();
                }
                players.Add(data);
            }
        }
        return players.OrderByDescending(data => (long)data["score"]).Take(TOP_SIZE).ToList();
    }
}
