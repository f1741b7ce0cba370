/*
 * Builds the admin page's controls in code. It shows a login form until the session holds a
 * signed-in admin. After that, it finds the table named in the query string among Common.Tables
 * and adds either a grid of its rows or a form for one row. The form has one text box per column,
 * and each box's ID is the column name. Salvar reads those boxes back, so the same controls must
 * be added again on the postback before the click event runs. Hooks named in the table settings
 * are invoked by reflection, and they get this page, so they share fieldValueList,
 * contextObjectList and divForm with it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DynamicSite
{
    /// <summary>
    /// An admin page built at Page_Init: the login form, or the page of the table named by
    /// "table" in the query string, listing its rows or, with "id", editing one ("id=" adds one).
    /// </summary>
    public class DynamicPage : Page
    {
        /// <summary>The values of the form being saved, by column name, for the hooks.</summary>
        public Dictionary<string, object> fieldValueList = new Dictionary<string, object>();

        /// <summary>Objects the hooks register for the rest of the request.</summary>
        public Dictionary<string, object> contextObjectList = new Dictionary<string, object>();

        /// <summary>
        /// Public, so a hook that gets this page can reach the form's controls. Salvar finds each
        /// text box inside it by column name.
        /// </summary>
        public HtmlGenericControl divForm = new HtmlGenericControl("div") { ID = "divForm" };

        private readonly Label lblMensagem = new Label { ID = "lblMensagem" };
        private TableSettings table;
        private DataColumnCollection columns;
        /// <summary>
        /// A null id means the list is shown, and an empty id means a new row. Any other value is
        /// the key of the row to edit.
        /// </summary>
        private string id;

        public void InitEvent(Control container)
        {
            FillLanguages();
            container.Controls.Add(lblMensagem);

            LoginSystem login = new Admin();
            if (!login.UserIsAuthenticated())
            {
                AddLoginForm(container, login);
                return;
            }

            // The match uses ordinal string equality, so it is case-sensitive. A missing or
            // unknown name leaves only the message label on the page.
            table = Common.Tables.FirstOrDefault(t => t.Name == Request.QueryString["table"]);
            if (table == null)
                return;

            container.Controls.Add(new LiteralControl("<h2>" + table.Name + "</h2>"));
            id = Request.QueryString["id"];
            if (id == null)
                AddList(container);
            else
                AddForm(container);
        }

        private void FillLanguages()
        {
            // Master is null on a page without a master page. Both the dropdown and the languages
            // attribute are optional.
            DropDownList ddlIdioma = Master == null ? null : Master.FindControl("ddlIdioma") as DropDownList;
            if (ddlIdioma == null || Common.LanguageTable == null)
                return;

            // The language table must have the columns Id and Nome. If the session value is not in
            // the list, setting SelectedValue throws ArgumentOutOfRangeException.
            ddlIdioma.DataSource = Common.Query("SELECT \"Id\", \"Nome\" FROM " + Common.Name(Common.LanguageTable) + " ORDER BY \"Id\"");
            ddlIdioma.DataTextField = "Nome";
            ddlIdioma.DataValueField = "Id";
            ddlIdioma.DataBind();
            if (Session["IdIdioma"] != null)
                ddlIdioma.SelectedValue = (string)Session["IdIdioma"];
        }

        private void AddLoginForm(Control container, LoginSystem login)
        {
            TextBox txtLogin = new TextBox { ID = "txtLogin" };
            TextBox txtSenha = new TextBox { ID = "txtSenha", TextMode = TextBoxMode.Password };
            Button btnEntrar = new Button { ID = "btnEntrar", Text = "Entrar" };
            // On success, the redirect loads the same URL again, and this time the session holds
            // the admin, so the table page is built. On failure, the form stays and the message is
            // shown.
            btnEntrar.Click += (sender, e) =>
            {
                if (login.Login(txtLogin.Text, txtSenha.Text))
                    Response.Redirect(Request.RawUrl);
                else
                    lblMensagem.Text = "Login ou senha inválidos.";
            };

            container.Controls.Add(new LiteralControl("<p>Login "));
            container.Controls.Add(txtLogin);
            container.Controls.Add(new LiteralControl(" Senha "));
            container.Controls.Add(txtSenha);
            container.Controls.Add(btnEntrar);
            container.Controls.Add(new LiteralControl("</p>"));
        }

        private void AddList(Control container)
        {
            GridView gvLista = new GridView { ID = "gvLista" };
            // For table "Produto" with key "Id", the row whose Id is 7 gets the link
            // Default.aspx?table=Produto&id=7.
            gvLista.Columns.Add(new HyperLinkField
            {
                Text = "Editar",
                DataNavigateUrlFields = new[] { table.Key },
                DataNavigateUrlFormatString = "Default.aspx?table=" + table.Name + "&id={0}"
            });
            gvLista.DataSource = Common.Query("SELECT * FROM " + Common.Name(table.Name) + " ORDER BY " + Common.Name(table.Key));
            gvLista.DataBind();

            // The empty "id=" gives an id of "", which AddForm treats as a new row.
            container.Controls.Add(new LiteralControl("<p><a href=\"Default.aspx?table=" + table.Name + "&id=\">Novo</a></p>"));
            container.Controls.Add(gvLista);
        }

        private void AddForm(Control container)
        {
            string select = "SELECT * FROM " + Common.Name(table.Name) + " WHERE ";
            // "1 = 0" returns no rows, but the result still carries every column's name and type.
            // These are used to build the boxes and to convert their values.
            columns = Common.Query(select + "1 = 0").Columns;
            // The id is converted to the key column's type before it is bound, so "7" becomes the
            // Int32 7. An id that matches no row gives empty boxes, and saving then runs an UPDATE
            // for that key.
            DataTable rows = id == "" ? null : Common.Query(select + Common.Name(table.Key) + " = @p0", Value(id, columns[table.Key]));
            DataRow row = rows != null && rows.Rows.Count > 0 ? rows.Rows[0] : null;

            foreach (DataColumn column in columns)
            {
                divForm.Controls.Add(new LiteralControl("<p>" + column.ColumnName + " "));
                // The key's box is read-only. Values are shown in the invariant culture so that
                // Value parses them back with the same culture: 1.5 shows as "1.5", not "1,5".
                divForm.Controls.Add(new TextBox
                {
                    ID = column.ColumnName,
                    ReadOnly = column.ColumnName == table.Key,
                    Text = row == null ? "" : Convert.ToString(row[column.ColumnName], CultureInfo.InvariantCulture)
                });
                divForm.Controls.Add(new LiteralControl("</p>"));
            }
            Button btnSalvar = new Button { ID = "btnSalvar", Text = "Salvar" };
            btnSalvar.Click += Salvar;
            divForm.Controls.Add(btnSalvar);
            container.Controls.Add(divForm);

            // Form hooks run after the boxes exist, so they can change them or add to divForm.
            RunHooks(table.FormHooks);
        }

        /// <summary>
        /// Fills fieldValueList, runs the validation hooks (a hook's exception message is shown and
        /// nothing is saved), writes the row, then runs the after-save hooks.
        /// </summary>
        private void Salvar(object sender, EventArgs e)
        {
            // The key column is left out, so the INSERT does not supply it and the UPDATE does not
            // change it.
            foreach (DataColumn column in columns)
                if (column.ColumnName != table.Key)
                    fieldValueList[column.ColumnName] = Value(((TextBox)divForm.FindControl(column.ColumnName)).Text, column);

            try
            {
                // The hooks run after fieldValueList is filled and before names are read from it.
                // Any entry a hook changes or adds is saved as a column.
                RunHooks(table.ValidationHooks);
            }
            catch (Exception ex)
            {
                lblMensagem.Text = ex.Message;
                return;
            }

            // A Dictionary enumerates Keys and Values in matching order, so names[i] pairs with
            // values[i] and with @p i.
            List<string> names = fieldValueList.Keys.ToList();
            List<object> values = fieldValueList.Values.ToList();
            // With the fields Nome and Preco, this runs INSERT INTO "Produto" ("Nome", "Preco")
            // VALUES (@p0, @p1).
            if (id == "")
                Common.Execute("INSERT INTO " + Common.Name(table.Name) + " (" + string.Join(", ", names.Select(Common.Name))
                    + ") VALUES (" + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", values.ToArray());
            else
            {
                // The key is added last, so its parameter number equals names.Count: SET "Nome" =
                // @p0, "Preco" = @p1 WHERE "Id" = @p2.
                values.Add(Value(id, columns[table.Key]));
                Common.Execute("UPDATE " + Common.Name(table.Name) + " SET " + string.Join(", ", names.Select((n, i) => Common.Name(n) + " = @p" + i))
                    + " WHERE " + Common.Name(table.Key) + " = @p" + names.Count, values.ToArray());
            }

            RunHooks(table.AfterSaveHooks);
            Response.Redirect("Default.aspx?table=" + table.Name);
        }

        /// <summary>
        /// An empty text is null where the column allows it; otherwise the text in the column's type.
        /// </summary>
        private static object Value(string text, DataColumn column)
        {
            // An empty text for a column that allows null becomes NULL, even in a string column.
            // For a column that does not, "" stays "" for a string, while for an Int32 ChangeType
            // throws FormatException.
            if (text == "" && column.AllowDBNull)
                return DBNull.Value;
            return Convert.ChangeType(text, column.DataType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs each "Namespace.Type.Method"; a method with a parameter is given this page.
        /// </summary>
        private void RunHooks(string hooks)
        {
            if (string.IsNullOrEmpty(hooks))
                return;
            foreach (string hook in hooks.Split(';'))
            {
                // "Loja.Hooks.Validar" splits into the type "Loja.Hooks" and the method "Validar".
                // Each entry needs a dot, and an empty entry makes Substring throw. GetType throws
                // if the type is not found.
                int dot = hook.LastIndexOf('.');
                Type type = BuildManager.GetType(hook.Substring(0, dot), true);
                MethodInfo method = type.GetMethod(hook.Substring(dot + 1));
                try
                {
                    // An instance method gets a new object made with the parameterless constructor
                    // on every call. A method with any parameters gets this page as its one
                    // argument.
                    method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type),
                        method.GetParameters().Length == 0 ? null : new object[] { this });
                }
                catch (TargetInvocationException ex)
                {
                    // Rethrowing the inner exception lets Salvar's catch show the hook's own
                    // message instead of the reflection wrapper's.
                    throw ex.InnerException;
                }
            }
        }
    }
}
