// Stand-in of the two GitHub calls that ToCUpdater makes, listening on 127.0.0.1 only:
//   GET /api/v3/repos/<owner>/<repo>/releases        the releases, from the tag names given at start (newest first), as Octokit reads them
//                                                    (Octokit puts api/v3/ under any address that isn't GitHub's);
//   GET /<owner>/<repo>/archive/refs/heads/main.zip  the main branch's archive, zipped on each request from the folder given at start,
//                                                    its entries under "<repo>-main/" as GitHub lays them out.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;

namespace GitHub
{
	public class GitHubStandIn : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string folder;
		private readonly string[] tags;
		private volatile bool stopped;

		public GitHubStandIn(int port, string folder, params string[] tags)
		{
			this.folder = Path.GetFullPath(folder);
			this.tags = tags;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public static void Main(string[] args)
		{
			new GitHubStandIn(int.Parse(args[0]), args[1], args.Skip(2).ToArray());
			Console.WriteLine("GitHub stand-in on http://127.0.0.1:{0}, serving {1} with the tags {2}", args[0], args[1], string.Join(", ", args.Skip(2)));
			Thread.Sleep(Timeout.Infinite);
		}

		private void Listen()
		{
			while(!stopped)
			{
				try
				{
					Serve(listener.GetContext());
				} catch (Exception) when (stopped) { }
			}
		}

		private void Serve(HttpListenerContext context)
		{
			string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
			byte[] body = new byte[0];

			if(parts.Length == 6 && string.Join("/", parts.Take(3)) == "api/v3/repos" && parts[5] == "releases")
			{
				context.Response.ContentType = "application/json";
				body = JsonSerializer.SerializeToUtf8Bytes(tags.Select(tag => new { tag_name = tag, name = tag }));
			}
			else if(parts.Length == 6 && string.Join("/", parts.Skip(2)) == "archive/refs/heads/main.zip")
			{
				context.Response.ContentType = "application/zip";
				body = Zip(parts[1] + "-main/");
			}
			else context.Response.StatusCode = 404;

			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		private byte[] Zip(string root)
		{
			using(MemoryStream stream = new MemoryStream())
			{
				using(ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
				{
					foreach(string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
						archive.CreateEntryFromFile(file, root + Path.GetRelativePath(folder, file).Replace('\\', '/'));
				}
				return stream.ToArray();
			}
		}

		public void Dispose()
		{
			stopped = true;
			listener.Close();
		}
	}
}
