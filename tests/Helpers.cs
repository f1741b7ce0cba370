/*
 * Provides shared helpers for the tests. Browser keeps cookies, talks to localhost:8080 and does
 * not follow redirects, so the tests can check each 302 and its Location. Db runs one
 * parameterized statement at a time on the local PostgreSQL database. Parallel test runs are
 * switched off for the assembly because the tests share setting rows, user counts and the admin
 * access counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PayPal.MST.Tests
{
    /// <summary>A visitor with cookies, on the site that the start command serves.</summary>
    public class Browser
    {
        /// <summary>
        /// Public so tests can read or plant cookies. The handler shares this same container.
        /// </summary>
        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;

        public Browser()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false })
            {
                BaseAddress = new Uri("http://localhost:8080/")
            };
        }

        public HttpResponseMessage Get(string url)
        {
            return client.GetAsync(url).Result;
        }

        public string Html(string url)
        {
            return Get(url).Content.ReadAsStringAsync().Result;
        }

        /// <summary>Opens the page, then posts its form back with its hidden fields and the given name/value pairs.</summary>
        public HttpResponseMessage Post(string url, params string[] fields)
        {
            // Post first fetches the page with a GET and copies its hidden inputs, such as
            // ASP.NET's state fields. The regex only matches the attribute order type, name, id,
            // value.
            var form = Regex.Matches(Html(url), "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // The fields must come in an even count of name/value pairs, and they overwrite hidden
            // fields that have the same name.
            for (int i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            return client.PostAsync(url, new FormUrlEncodedContent(form)).Result;
        }

        public static string Body(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }
    }

    /// <summary>The started database, for what the tests set up and check.</summary>
    public static class Db
    {
        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection("Host=localhost;Database=paypal_mst;Username=paypal_mst;Password=paypal_mst"))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Deletes and then inserts, so at most one row per code remains. Descricao gets the code
        /// itself, and null leaves the setting absent.
        /// </summary>
        public static void SetConfig(string codigo, string valor)
        {
            Scalar("DELETE FROM \"Configuracao\" WHERE \"Codigo\" = @p0", codigo);
            if (valor != null)
                Scalar("INSERT INTO \"Configuracao\" (\"Codigo\", \"Descricao\", \"Valor\") VALUES (@p0, @p0, @p1)", codigo, valor);
        }

        /// <summary>
        /// Returns null when the code has no row.
        /// </summary>
        public static string Config(string codigo)
        {
            return (string)Scalar("SELECT \"Valor\" FROM \"Configuracao\" WHERE \"Codigo\" = @p0", codigo);
        }
    }
}
