// Stands in for the game server: a plain HTTP server on the loopback address that answers the client's packets.
// Usage: Server [port] [config.json] [records.json] [assets folder]  (defaults: 5080, the sample files shipped
// next to it and the folder AssetBundles next to it).
// The client POSTs the ClassSerializer JSON of a request to <WebHost>/<request.Name>; every answer is HTTP 200
// with a response body, and a failure sets BaseErrorCode. GET <host>/assets/<path> sends that file of the assets
// folder as it is (the asset-bundle version file and bundles: config AssetHost is <host>/assets), or 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
string configPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "config.json");
string recordsPath = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "records.json");
string assetsPath = args.Length > 3 ? args[3] : Path.Combine(AppContext.BaseDirectory, "AssetBundles");

var config = JsonNode.Parse(File.ReadAllText(configPath)).AsObject();
var records = JsonNode.Parse(File.ReadAllText(recordsPath)).AsArray();
var tokens = new Dictionary<string, string>();   // payment token -> ShopId
const int PageSize = 9;
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

var listener = new HttpListener();
listener.Prefixes.Add($"http://localhost:{port}/");
listener.Prefixes.Add($"http://{IPAddress.Loopback}:{port}/");
listener.Start();
Console.WriteLine($"server stand-in listening on port {port} (config {configPath}, records {recordsPath}, assets {assetsPath})");

while (true)
{
	var context = listener.GetContext();
	string path = context.Request.Url.AbsolutePath;
	if (path.StartsWith("/assets/"))
	{
		string file = Path.Combine(assetsPath, Uri.UnescapeDataString(path.Substring("/assets/".Length)));
		Console.WriteLine($"GET {path} -> {(File.Exists(file) ? "sent" : "404")}");
		if (File.Exists(file))
			context.Response.OutputStream.Write(File.ReadAllBytes(file));
		else
			context.Response.StatusCode = 404;
		context.Response.Close();
		continue;
	}
	string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
	// The packet name is the last part of the path.
	string name = context.Request.Url.Segments.Last().Trim('/');
	JsonObject answer;
	try
	{
		var request = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();
		answer = Answer(name, request);
	}
	catch (Exception)
	{
		answer = Error("InvalidRequest");
	}
	string text = answer.ToJsonString(jsonOptions);
	Console.WriteLine($"{name} {body} -> {text}");

	byte[] bytes = Encoding.UTF8.GetBytes(text);
	context.Response.ContentType = "application/json";
	context.Response.ContentLength64 = bytes.Length;
	context.Response.OutputStream.Write(bytes);
	context.Response.Close();
}

JsonObject Answer(string name, JsonObject request)
{
	switch (name)
	{
		case "server_policy":
			return new JsonObject
			{
				["ServerPolicy"] = new JsonObject
				{
					["WebHost"] = (string)config["WebHost"],
					["AssetHost"] = (string)config["AssetHost"] ?? "",
					["ReleaseVersion"] = (string)config["ReleaseVersion"],
					["IsShowNotice"] = (bool)config["IsShowNotice"],
					// The client reads Notice as a string holding a JSON list of TextData rows.
					["Notice"] = config["Notice"]?.ToJsonString(jsonOptions) ?? "[]"
				}
			};

		case "rank":
		{
			int page = (int)request["Page"];
			var rows = Ranked((int)request["MapId"]).Skip(page * PageSize).Take(PageSize).Select(r => r.Row);
			return new JsonObject { ["RankDatas"] = new JsonArray(rows.ToArray()) };
		}

		case "my_rank":
		{
			string uuid = (string)request["Uuid"];
			var mine = Ranked((int)request["MapId"]).FirstOrDefault(r => r.Uuid == uuid);
			if (mine.Row == null)
				return Error("NotRanked");
			return new JsonObject { ["RankDatas"] = new JsonArray(mine.Row) };
		}

		case "datalink_code_request":
		{
			const string Chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string code = string.Join("-", Enumerable.Range(0, 4).Select(_ =>
				new string(Enumerable.Range(0, 4).Select(_ => Chars[RandomNumberGenerator.GetInt32(Chars.Length)]).ToArray())));
			Console.WriteLine($"data link code {code} for uuid {(string)request["Uuid"]}");
			return new JsonObject { ["Code"] = code };
		}

		case "payment_request":
		{
			string token = Guid.NewGuid().ToString("N");
			tokens[token] = request["ShopId"]?.ToString();
			return new JsonObject { ["Token"] = token };
		}

		case "payment_complete":
		{
			string token = (string)request["Token"] ?? "";
			if (!tokens.Remove(token, out string shopId))
				return Error("InvalidToken");
			return new JsonObject { ["ShopId"] = shopId };
		}
	}
	return Error("UnknownPacket");
}

// The map's records sorted by RecordMs: each player's uuid and RankData row (Rank, Nickname, RecordMs, SkinId).
IEnumerable<(string Uuid, JsonObject Row)> Ranked(int mapId)
{
	return records.Where(r => (int)r["MapId"] == mapId)
		.OrderBy(r => (int)r["RecordMs"])
		.Select((r, i) => ((string)r["Uuid"], new JsonObject
		{
			["Rank"] = i + 1,
			["Nickname"] = (string)r["Nickname"],
			["RecordMs"] = (int)r["RecordMs"],
			["SkinId"] = (int)r["SkinId"]
		}));
}

static JsonObject Error(string code)
{
	return new JsonObject { ["BaseErrorCode"] = code };
}
