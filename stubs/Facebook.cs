// Stand-in for the Facebook SDK for Unity, a sign-in service that can't be had here. Logging in
// succeeds at once with a local user id; API keeps what is posted and answers from it, and before a
// login it answers with an error.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult {
	public readonly string Text;
	public readonly string Error;

	public FBResult(string text, string error) {
		Text = text;
		Error = error;
	}
}

public static class FB {
	static string user;
	static readonly Dictionary<string, List<Dictionary<string, string>>> graph = new Dictionary<string, List<Dictionary<string, string>>>();

	public static bool IsLoggedIn { get { return user != null; } }
	public static string UserId { get { return user ?? ""; } }

	public static void Login(string scope, FacebookDelegate callback) {
		user = "local";
		callback(new FBResult("{\"user_id\":\"" + user + "\"}", null));
	}

	/// <summary>
	/// A POST adds the form to the query's list and answers with its id; a GET answers with the
	/// list. "me" stands for the logged-in user.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData) {
		if (user == null) {
			callback(new FBResult("", "not logged in"));
			return;
		}
		string path = query.Trim('/').Replace("me/", user + "/");
		List<Dictionary<string, string>> posts;
		if (!graph.TryGetValue(path, out posts)) {
			graph[path] = posts = new List<Dictionary<string, string>>();
		}
		if (method == HttpMethod.POST) {
			posts.Add(new Dictionary<string, string>(formData ?? new Dictionary<string, string>()));
			callback(new FBResult("{\"id\":\"" + path + "/" + posts.Count + "\"}", null));
		} else {
			callback(new FBResult(JsonSerializer.Serialize(new { data = posts }), null));
		}
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData) {
		API(query, method, callback, formData.fields);
	}

	internal static void Reset() {
		user = null;
		graph.Clear();
	}
}

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON {
	/// <summary>
	/// The scripts only import this namespace.
	/// </summary>
	public static class Json { }
}
