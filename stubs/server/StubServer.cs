// Stand-in for the game's web server and download host.
// Answers every request by the file name of its path (folders and host are ignored).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Account
    {
        public string Name, Password, Device;
        public bool Verified;
        public string[] Goods = { "0", "0", "0", "0", "0", "0" };
        public int Coin;
        // Authority records: default(DateTime) means none; digits are the end digits shown by the game.
        public DateTime[] ARUntil = new DateTime[5];
        public string[] ARDigits = new string[5];
        public DateTime[] VRUntil = new DateTime[6];
        public string[] VRDigits = new string[6];
        // Maps that a VR authority unlocked (they were not bought): its cancel locks them again.
        public bool[] VRUnlocked = new bool[6];
    }

    public class StubServer : IDisposable
    {
        public string Version = "1.0.1";
        public string[] ChangedBundles = new string[0];
        public string DownloadBase;
        public readonly List<string> Mails = new List<string>();

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly object gate = new object();
        private int guestCount;

        public StubServer(string prefix)
        {
            DownloadBase = prefix.TrimEnd('/');
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        public Account Find(string account)
        {
            lock (gate)
            {
                Account a;
                return account != null && accounts.TryGetValue(account, out a) ? a : null;
            }
        }

        public void Grant(string account, bool vr, int index, int seconds, string endDigits)
        {
            lock (gate)
            {
                Account a = Find(account);
                if (a == null)
                    return;
                DateTime until = DateTime.UtcNow.AddSeconds(seconds);
                if (vr)
                {
                    a.VRUntil[index] = until;
                    a.VRDigits[index] = endDigits;
                    if (a.Goods[index] == "0")
                    {
                        a.Goods[index] = "-2";
                        a.VRUnlocked[index] = true;
                    }
                }
                else
                {
                    a.ARUntil[index] = until;
                    a.ARDigits[index] = endDigits;
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Loop()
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
                    return; // listener stopped
                }
                int status = 200;
                string answer;
                string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                name = name.Substring(name.LastIndexOf('/') + 1);
                try
                {
                    NameValueCollection form = ReadForm(context.Request);
                    lock (gate)
                        answer = Handle(name, form);
                    if (answer == null)
                    {
                        status = 404;
                        answer = "not found";
                    }
                }
                catch (Exception e)
                {
                    status = 500;
                    answer = e.Message;
                }
                Console.WriteLine(name + " -> " + status + " " + answer.Replace("\n", "\\n"));
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HasEntityBody)
            {
                string text;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    text = reader.ReadToEnd();
                form.Add(HttpUtility.ParseQueryString(text));
            }
            return form;
        }

        // Returns the answer text, or null for an unknown file name.
        private string Handle(string name, NameValueCollection form)
        {
            if (name.EndsWith(".assetBundle", StringComparison.OrdinalIgnoreCase))
                return name.Substring(0, name.Length - ".assetBundle".Length) + "\n";

            Account a = Find(form["account"]);
            switch (name)
            {
                case "androidVersion.html":
                    List<string> parts = new List<string>();
                    parts.Add(Version);
                    parts.AddRange(ChangedBundles);
                    return string.Join("*", parts);
                case "downloadPath.php":
                    return DownloadBase;
                case "BM.data":
                    return "BM\n";

                case "register.php":
                    if (a != null)
                        return "repeat";
                    a = new Account();
                    a.Name = form["account"];
                    a.Password = form["password"];
                    a.Device = form["deviceCode"];
                    accounts[a.Name] = a;
                    VerifyMail(a);
                    return "success";
                case "verify.php":
                    if (a == null)
                        return "no account";
                    a.Verified = true;
                    return "verified";
                case "sendPermissionMail.php":
                    if (a != null && !a.Verified)
                        VerifyMail(a);
                    return "success";
                case "login.php":
                    if (a == null)
                        return "no account";
                    if (!SamePassword(a, form["password"]))
                        return "fail";
                    if (!a.Verified)
                        return "notyet";
                    if (!string.IsNullOrEmpty(a.Device) && a.Device != form["deviceCode"])
                        return "double0*" + LoginString(a) + "*" + a.Coin;
                    a.Device = form["deviceCode"];
                    return "success*" + LoginString(a) + "*" + a.Coin;
                case "doubleLogin.php":
                    if (a != null)
                        a.Device = form["deviceCode"];
                    return "success";
                case "checkDoubleLogin.php":
                    return a == null || a.Device == null ? "" : a.Device;
                case "guestRegister.php":
                    Account g = new Account();
                    do
                    {
                        guestCount++;
                        g.Name = "guest" + guestCount;
                    } while (accounts.ContainsKey(g.Name));
                    g.Password = "";
                    g.Device = form["deviceCode"];
                    g.Verified = true;
                    accounts[g.Name] = g;
                    return g.Name;
                case "guestReplace.php":
                    Account guest = Find(form["guest"]);
                    if (a == null || guest == null || !SamePassword(a, form["password"]))
                        return "fail";
                    for (int i = 0; i < 6; i++)
                        if (a.Goods[i] == "0")
                            a.Goods[i] = guest.Goods[i];
                    a.Coin += guest.Coin;
                    accounts.Remove(guest.Name);
                    return LoginString(a) + "*" + a.Coin;
                case "newPW.php":
                    if (a == null)
                        return "noAccount";
                    if (!a.Verified)
                        return "noVerify";
                    string password = NewPassword();
                    a.Password = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(password)));
                    Mail(a.Name, "Your new password", "Your new password is: " + password);
                    return "success";

                case "getAuthority.php":
                    List<string> fields = new List<string>();
                    for (int i = 0; i < 5; i++)
                        AddAuthority(fields, a == null ? default(DateTime) : a.ARUntil[i], a == null ? null : a.ARDigits[i]);
                    for (int j = 0; j < 6; j++)
                        AddAuthority(fields, a == null ? default(DateTime) : a.VRUntil[j], a == null ? null : a.VRDigits[j]);
                    return string.Join("*", fields);
                case "encryption.php":
                    // Stands in for the licence server: it always refuses, never "success" or "used".
                    return "fail";
                case "cancelAuthority.php":
                    if (a != null)
                    {
                        string ca = form["ca"]; // "ca" + (i+1) + "01"
                        int i = int.Parse(ca.Substring(2, ca.Length - 4)) - 1;
                        a.ARUntil[i] = default(DateTime);
                        a.ARDigits[i] = null;
                    }
                    return "success";
                case "cancelVRAuthority.php":
                    if (a == null)
                        return "no account";
                    int k = int.Parse(form["map"].Substring(3)) - 1; // "map" + (j+1)
                    a.VRUntil[k] = default(DateTime);
                    a.VRDigits[k] = null;
                    if (a.VRUnlocked[k])
                    {
                        a.Goods[k] = "0";
                        a.VRUnlocked[k] = false;
                    }
                    return LoginString(a);

                case "buy.php":
                    if (a == null)
                        return "no account";
                    int m = MapIndex(form["scene"]);
                    a.Goods[m] = "-2";
                    a.VRUnlocked[m] = false;
                    a.Coin = int.Parse(form["coin"]);
                    return LoginString(a);
                case "buyCoin.php":
                    // Stands in for billing: nothing is ever paid, so the coin count stays as it is.
                    return a == null ? "0" : a.Coin.ToString();
                case "drawCard.php":
                    if (a == null)
                        return "no account";
                    a.Goods[MapIndex(form["scene"])] = form["hideCard"];
                    return LoginString(a);
                case "arlog.php":
                    Console.WriteLine("arlog card=" + form["card"] + " platform=" + form["platform"]);
                    return "success";
            }
            return null;
        }

        private static string LoginString(Account a)
        {
            return string.Join("*", a.Goods);
        }

        private static bool SamePassword(Account a, string password)
        {
            return string.Equals(a.Password, password, StringComparison.OrdinalIgnoreCase);
        }

        // "UI_VRMapN" -> N-1
        private static int MapIndex(string scene)
        {
            return int.Parse(scene.Substring("UI_VRMap".Length)) - 1;
        }

        private static void AddAuthority(List<string> fields, DateTime until, string digits)
        {
            int left = (int)(until - DateTime.UtcNow).TotalSeconds;
            if (until == default(DateTime) || left <= 0)
            {
                fields.Add("0");
                fields.Add("0");
            }
            else
            {
                fields.Add(left.ToString());
                fields.Add(digits ?? "0");
            }
        }

        private static string NewPassword()
        {
            const string chars = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            char[] password = new char[8];
            for (int i = 0; i < password.Length; i++)
                password[i] = chars[Random.Shared.Next(chars.Length)];
            return new string(password);
        }

        private void VerifyMail(Account a)
        {
            Mail(a.Name, "Please verify your account",
                "Open this link to verify your account:\n" + DownloadBase + "/app/verify.php?account=" + Uri.EscapeDataString(a.Name));
        }

        private void Mail(string to, string subject, string text)
        {
            string mail = "To: " + to + "\nSubject: " + subject + "\n\n" + text + "\n";
            Mails.Add(mail);
            Console.WriteLine("----- mail -----\n" + mail + "----------------");
        }
    }
}
