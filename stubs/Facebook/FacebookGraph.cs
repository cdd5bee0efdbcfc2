// Stand-in for the Facebook Unity SDK 6.x: the Graph API behind FB, as an in-memory store read from the graph file.
//
// Graph file (JSON; see sample-graph.json):
// {
//   "me": "100001",                                    the user Login signs in as
//   "users": [ { "id": "100001", "name": "Alice Example", "first_name": "Alice",
//                "picture": "https://...",             url, answered as picture.data.url
//                "installed": false,                   optional (default true): false = not playing, so an
//                                                      invitable friend rather than a friend
//                "friends": ["100002", ...] } ],       friendship goes both ways
//   "objects": [ { "id": "2001", "owner": "100002", "type": "ns:progress_token", "title": "...", "data": { ... } } ],
//   "actions": [ { "id": "3001", "owner": "100002", "type": "ns:report", "data": { "progress_token": "2001" } } ],
//   "apprequests": [ { "id": "4001_100001", "from": "100002", "to": "100001", "message": "...", "data": "100002|LivesRequest" } ]
// }
// Objects, actions and requests are optional; the ids of objects/actions/requests may be left out.
// Paths served (a leading '/' and "me" as the signed-in id are both accepted):
//   GET  <id>                   a node; "fields" picks fields ("friends{name,picture}" nests), else all of them
//   POST <id>                   update an object with the "object" JSON;      DELETE <id>   an object, action or request
//   GET  / with ids=a,b         { a: node, b: node } (with "fields")
//   GET  <user>/friends | apprequests | <ns:action>                           { "data": [...] }
//   GET  <user>/objects/<type>  the user's objects of that type;   POST me/objects/<type>  create from "object" JSON
//   POST me/<ns:action>         an action; each parameter naming an object becomes { id, type, title } in its data
//   POST /apprequests (id=<user>)   an app request from me to that user
// Lists are newest first. Every reply is JSON text; failures raise GraphException (FB turns it into FBResult.Error).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using JsonDictionary = System.Collections.Generic.Dictionary<string, object>;

internal static class FacebookGraph
{
	internal sealed class GraphException : Exception
	{
		public readonly int code;
		public GraphException(int code, string message) : base("(#" + code + ") " + message) { this.code = code; }
	}

	sealed class Node
	{
		public string kind;   // user, object, action, apprequest
		public string owner;  // who holds it: the creator of an object/action, the recipient of a request
		public JsonDictionary props;
		public List<string> friends = new List<string>();
	}

	internal static string userId;
	static string loadedPath;
	static string meId;
	static long lastId;
	static readonly List<Node> nodes = new List<Node>();  // in creation order

	internal static void Reset()
	{
		userId = loadedPath = meId = null;
		nodes.Clear();
	}

	internal static string Login()
	{
		var path = FacebookHost.graphPath;
		if (string.IsNullOrEmpty(path)) throw new GraphException(1, "no graph file: set FacebookHost.graphPath or FACEBOOK_GRAPH_FILE");
		if (path != loadedPath) Load(path);
		return userId = meId;
	}

	static void Load(string path)
	{
		if (!File.Exists(path)) throw new GraphException(1, "graph file not found: " + path);
		var graph = Json.Deserialize(File.ReadAllText(path)) as JsonDictionary;
		if (graph == null) throw new GraphException(1, "graph file is not a JSON object: " + path);
		Reset();
		lastId = 1000000000;
		foreach (var user in Items(graph, "users"))
		{
			user["id"] = Text(user, "id");
			nodes.Add(new Node { kind = "user", props = user, friends = Items<object>(user, "friends").Select(Convert.ToString).ToList() });
		}
		foreach (var user in nodes.ToList())
			foreach (var friend in user.friends.Select(f => FindUser(f) ?? throw new GraphException(1, "graph file: unknown friend " + f)))
				if (friend != user && !friend.friends.Contains((string)user.props["id"])) friend.friends.Add((string)user.props["id"]);
		var me = graph.TryGetValue("me", out var m) ? Convert.ToString(m) : null;
		if (FindUser(me) == null) throw new GraphException(1, "graph file has no user for \"me\": " + me);
		foreach (var o in Items(graph, "objects"))
			CreateObject(Text(o, "owner"), Text(o, "type"), o);
		foreach (var a in Items(graph, "actions"))
			CreateAction(Text(a, "owner"), Text(a, "type"), (a.TryGetValue("data", out var d) ? d as JsonDictionary : null)?.ToDictionary(e => e.Key, e => Convert.ToString(e.Value)), Text(a, "id"));
		foreach (var r in Items(graph, "apprequests"))
			SendRequest(Text(r, "from"), new[] { Text(r, "to") }, Text(r, "message"), Text(r, "data"), Text(r, "id"));
		loadedPath = path;
		meId = me;
	}

	internal static string Request(string query, HttpMethod method, Dictionary<string, string> formData)
	{
		var parameters = formData ?? new Dictionary<string, string>();
		if (userId == null) throw new GraphException(2500, "An active access token must be used: not logged in");
		var segments = query.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s == "me" ? userId : s).ToArray();
		parameters.TryGetValue("fields", out var fields);

		if (segments.Length == 0 && method == HttpMethod.GET && parameters.TryGetValue("ids", out var ids))
		{
			var reply = new JsonDictionary();
			foreach (var id in ids.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
				reply[id] = Project(Get(id), fields);
			return Json.Serialize(reply);
		}
		if (segments.Length == 1 && segments[0] == "apprequests" && method == HttpMethod.POST)
			return SendRequest(userId, Param(parameters, "id").Split(','), Param(parameters, "message"), Param(parameters, "data"));
		if (segments.Length == 1)
		{
			var node = Get(segments[0]);
			if (method == HttpMethod.GET) return Json.Serialize(Project(node, fields));
			if (method == HttpMethod.DELETE) nodes.Remove(node);
			else foreach (var pair in ObjectParam(parameters)) if (pair.Key != "id" && pair.Key != "type") node.props[pair.Key] = pair.Value;
			return Json.Serialize(new JsonDictionary { { "success", true } });
		}
		if (segments.Length == 2 || segments.Length == 3 && segments[1] == "objects")
		{
			var edge = segments.Length == 3 ? "objects/" + segments[2] : segments[1];
			if (method == HttpMethod.GET) return Json.Serialize(new JsonDictionary { { "data", Edge(Get(segments[0]), edge, fields) } });
			if (method == HttpMethod.POST && segments.Length == 3)
				return Json.Serialize(new JsonDictionary { { "id", CreateObject(userId, segments[2], ObjectParam(parameters)) } });
			if (method == HttpMethod.POST && edge.Contains(":"))
				return Json.Serialize(new JsonDictionary { { "id", CreateAction(userId, edge, parameters, null) } });
		}
		throw new GraphException(2500, "Unknown path: " + method + " " + query);
	}

	internal static string AppRequest(string message, string[] to, string data)
	{
		if (userId == null) throw new GraphException(2500, "An active access token must be used: not logged in");
		var recipients = to ?? FindUser(userId).friends.ToArray();
		if (recipients.Length == 0) throw new GraphException(100, "No recipients for the app request");
		return SendRequest(userId, recipients, message, data);
	}

	static string SendRequest(string from, string[] to, string message, string data, string id = null)
	{
		var sender = FindUser(from) ?? throw new GraphException(100, "Unknown sender " + from);
		var receivers = to.Select(t => FindUser(t) ?? throw new GraphException(100, "Unknown recipient " + t)).ToList();
		var requestId = id != null ? id.Split('_')[0] : NewId();
		foreach (var receiver in receivers)
			nodes.Add(new Node { kind = "apprequest", owner = (string)receiver.props["id"], props = new JsonDictionary {
				{ "id", id ?? requestId + "_" + receiver.props["id"] }, { "from", Reference(sender) }, { "to", Reference(receiver) },
				{ "message", message }, { "data", data } } });
		return Json.Serialize(new JsonDictionary { { "request", requestId }, { "to", receivers.Select(r => r.props["id"]).ToList() } });
	}

	static string CreateObject(string owner, string type, JsonDictionary source)
	{
		var props = new JsonDictionary { { "id", Text(source, "id") ?? NewId() }, { "type", type } };
		foreach (var pair in source) if (pair.Key != "id" && pair.Key != "owner" && pair.Key != "type") props[pair.Key] = pair.Value;
		nodes.Add(new Node { kind = "object", owner = owner, props = props });
		return (string)props["id"];
	}

	static string CreateAction(string owner, string type, Dictionary<string, string> parameters, string id)
	{
		var data = new JsonDictionary();
		foreach (var pair in parameters ?? new Dictionary<string, string>())
		{
			if (pair.Key == "no_feed_story") continue;
			var target = nodes.FirstOrDefault(n => n.kind == "object" && (string)n.props["id"] == pair.Value);
			data[pair.Key] = target == null ? pair.Value : new JsonDictionary {
				{ "id", pair.Value }, { "type", target.props["type"] }, { "title", target.props.TryGetValue("title", out var t) ? t : null } };
		}
		var props = new JsonDictionary { { "id", id ?? NewId() }, { "type", type }, { "from", Reference(FindUser(owner) ?? throw new GraphException(100, "Unknown user " + owner)) }, { "data", data } };
		nodes.Add(new Node { kind = "action", owner = owner, props = props });
		return (string)props["id"];
	}

	static List<object> Edge(Node user, string edge, string fields)
	{
		var id = (string)user.props["id"];
		IEnumerable<Node> items;
		if (edge == "friends" || edge == "invitable_friends")
			items = user.friends.Select(FindUser).Where(f => (edge == "friends") == !Equals(f.props.TryGetValue("installed", out var i) ? i : true, false));
		else if (edge == "apprequests") items = Owned(id, "apprequest", null);
		else if (edge.StartsWith("objects/")) items = Owned(id, "object", edge.Substring(8));
		else if (edge.Contains(":")) items = Owned(id, "action", edge);
		else throw new GraphException(100, "Unknown edge " + edge + " on user " + id);
		return items.Select(n => (object)Project(n, fields)).ToList();
	}

	static IEnumerable<Node> Owned(string owner, string kind, string type)
	{
		return nodes.Where(n => n.kind == kind && n.owner == owner && (type == null || Text(n.props, "type") == type)).Reverse();
	}

	/// <summary>The node's fields as the Graph answers them: the named ones (nested edges with their own
	/// field lists), else all. The id always comes along.</summary>
	static JsonDictionary Project(Node node, string fields)
	{
		var reply = new JsonDictionary { { "id", node.props["id"] } };
		var names = SplitFields(fields);
		if (names.Count == 0)
			names = node.props.Keys.Select(n => new KeyValuePair<string, string>(n, null)).ToList();
		foreach (var field in names)
		{
			if (node.kind == "user" && field.Key == "picture")
				reply["picture"] = new JsonDictionary { { "data", new JsonDictionary { { "url", Text(node.props, "picture") } } } };
			else if (node.kind == "user" && (field.Key == "friends" || field.Key == "invitable_friends" || field.Key.Contains(":")))
				reply[field.Key] = new JsonDictionary { { "data", Edge(node, field.Key, field.Value) } };
			else if (node.props.TryGetValue(field.Key, out var value)) reply[field.Key] = value;
			else throw new GraphException(100, "Tried accessing nonexisting field (" + field.Key + ") on node " + node.props["id"]);
		}
		return reply;
	}

	static List<KeyValuePair<string, string>> SplitFields(string fields)
	{
		var result = new List<KeyValuePair<string, string>>();
		if (string.IsNullOrEmpty(fields)) return result;
		int depth = 0, start = 0;
		for (var i = 0; i <= fields.Length; i++)
		{
			if (i < fields.Length && fields[i] == '{') depth++;
			else if (i < fields.Length && fields[i] == '}') depth--;
			else if (i == fields.Length || fields[i] == ',' && depth == 0)
			{
				var part = fields.Substring(start, i - start).Trim();
				var brace = part.IndexOf('{');
				if (part.Length > 0)
					result.Add(brace < 0 ? new KeyValuePair<string, string>(part, null)
						: new KeyValuePair<string, string>(part.Substring(0, brace).Trim(), part.Substring(brace + 1, part.LastIndexOf('}') - brace - 1)));
				start = i + 1;
			}
		}
		return result;
	}

	static Node Get(string id)
	{
		return nodes.FirstOrDefault(n => (string)n.props["id"] == id)
			?? throw new GraphException(803, "Unknown id '" + id + "': no such user, object, action or request");
	}

	static Node FindUser(string id)
	{
		return nodes.FirstOrDefault(n => n.kind == "user" && (string)n.props["id"] == id);
	}

	static JsonDictionary Reference(Node user)
	{
		return new JsonDictionary { { "id", user.props["id"] }, { "name", user.props.TryGetValue("name", out var n) ? n : null } };
	}

	static JsonDictionary ObjectParam(Dictionary<string, string> parameters)
	{
		return Json.Deserialize(Param(parameters, "object")) as JsonDictionary
			?? throw new GraphException(100, "The parameter object must be a JSON object");
	}

	static string Param(Dictionary<string, string> parameters, string name)
	{
		return parameters.TryGetValue(name, out var value) ? value : throw new GraphException(100, "The parameter " + name + " is required");
	}

	static string NewId()
	{
		return (++lastId).ToString();
	}

	static string Text(JsonDictionary source, string key)
	{
		return source != null && source.TryGetValue(key, out var value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
	}

	static IEnumerable<JsonDictionary> Items(JsonDictionary source, string key)
	{
		return Items<JsonDictionary>(source, key);
	}

	static IEnumerable<T> Items<T>(JsonDictionary source, string key)
	{
		return (source.TryGetValue(key, out var list) ? list as List<object> : null)?.OfType<T>() ?? Enumerable.Empty<T>();
	}
}
