// Stand-in for the app's web API (login.php, register.php, recover.php, update.php, pronostici.php,
// archivio.php), which can't be had: a small working replacement on http://127.0.0.1:PORT/.
// Accounts are kept in memory; the forecasts are read from a data file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class ApiServer
{
    private class Account
    {
        public string name, password, newsletter;
    }

    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    private readonly JsonArray forecasts;

    public ApiServer(int port, string dataFile)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        forecasts = JsonNode.Parse(File.ReadAllText(dataFile)).AsArray();
    }

    // dotnet run --project stubs/ApiServer -- PORT
    public static void Main(string[] args)
    {
        new ApiServer(int.Parse(args[0]), Path.Combine(AppContext.BaseDirectory, "pronostici.json")).Start();
        Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Thread thread = new Thread(Serve);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
            string answer;
            switch (context.Request.Url.Segments.Last())
            {
                case "login.php": answer = Login(form); break;
                case "register.php": answer = Register(form); break;
                case "recover.php": answer = Recover(form); break;
                case "update.php": answer = Update(form); break;
                case "pronostici.php": answer = Forecasts(false); break;
                case "archivio.php": answer = Forecasts(true); break;
                default:
                    context.Response.StatusCode = 404;
                    answer = "not found";
                    break;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private Account Find(string email)
    {
        Account account;
        return accounts.TryGetValue(email ?? "", out account) ? account : null;
    }

    private string Login(NameValueCollection form)
    {
        Account account = Find(form["email"]);
        if (account == null || account.password != form["password"])
            return "{\"status\":\"error\",\"error\":\"login\",\"errorMessage\":\"Email o password errati\"}";
        JsonObject user = new JsonObject();
        user["email"] = form["email"];
        user["password"] = account.password;
        user["name"] = account.name;
        user["newsletter"] = account.newsletter;
        user["hasPlan"] = "n";
        JsonObject answer = new JsonObject();
        answer["status"] = "ok";
        answer["user"] = user;
        return answer.ToJsonString();
    }

    private string Register(NameValueCollection form)
    {
        if (new[] { "nome", "email", "password", "password2" }.Any(field => string.IsNullOrEmpty(form[field])))
            return "Compila tutti i campi";
        if (form["password"] != form["password2"])
            return "Le password non coincidono";
        if (form["terms"] != "true")
            return "Devi accettare l'informativa sulla privacy";
        if (Find(form["email"]) != null)
            return "Email già registrata";
        Account account = new Account();
        account.name = form["nome"];
        account.password = form["password"];
        account.newsletter = form["newsletter"] == "y" ? "y" : "n";
        accounts[form["email"]] = account;
        return "ok";
    }

    private string Recover(NameValueCollection form)
    {
        Account account = Find(form["email"]);
        if (account == null)
            return "Email non registrata";
        account.password = Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLower();
        // the mail that the real server would send
        Console.WriteLine("mail to " + form["email"] + ": la nuova password è " + account.password);
        return "ok";
    }

    private string Update(NameValueCollection form)
    {
        Account account = Find(form["email"]);
        if (account == null || account.password != form["password"])
            return "Password errata";
        if (string.IsNullOrEmpty(form["nome"]))
            return "Compila tutti i campi";
        if (form["newpassword"] != form["newpassword2"])
            return "Le nuove password non coincidono";
        if (form["terms"] != "true")
            return "Devi accettare l'informativa sulla privacy";
        account.name = form["nome"];
        account.newsletter = form["newsletter"] == "y" ? "y" : "n";
        if (!string.IsNullOrEmpty(form["newpassword"]))
            account.password = form["newpassword"];
        return "ok";
    }

    // the open forecasts have no outcome; the archive's have one
    private string Forecasts(bool archive)
    {
        JsonArray data = new JsonArray(forecasts.Where(f => f.AsObject().ContainsKey("outcome") == archive).Select(f => f.DeepClone()).ToArray());
        JsonObject answer = new JsonObject();
        answer["status"] = "ok";
        answer["npronostici"] = data.Count;
        answer["data"] = data;
        return answer.ToJsonString();
    }
}
