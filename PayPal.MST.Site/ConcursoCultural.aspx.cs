/*
 * Entry form for the poster contest. The master page is switched to its contest footer and image,
 * and the contest menu link is marked active. A submitted phrase that passes ValidaPalavroes is
 * kept in Session["Frase"], and the browser moves to Preview.aspx. A rejected phrase gets a
 * browser alert and stays on the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PayPal.MST.Site
{
    public partial class ConcursoCultural : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Literal litFooterForaConcurso = Master.FindControl("litFooterForaConcurso") as Literal;
            Literal litFooterConcurso = Master.FindControl("litFooterConcurso") as Literal;

            Literal litImagemNaoConcurso = Master.FindControl("litImagemNaoConcurso") as Literal;
            Literal litImagemConcurso = Master.FindControl("litImagemConcurso") as Literal;

            litFooterForaConcurso.Visible = false;
            litFooterConcurso.Visible = true;

            litImagemNaoConcurso.Visible = false;
            litImagemConcurso.Visible = true;

            HtmlAnchor hlMenuConcurso = (HtmlAnchor)Master.FindControl("hlMenuConcurso");
            hlMenuConcurso.Attributes.Add("class", "bconcurso active");

            if (!IsPostBack)
            {
                // imgPreview starts hidden on the first GET.
                imgPreview.Visible = false;
            }
        }

        protected void btEnviar_Click(object sender, ImageClickEventArgs e)
        {
            // An empty box does nothing: there is no alert and no redirect.
            if (txtFrase.Text.Length > 0)
            {
                // ValidaPalavroes returns true for an acceptable phrase, so false here means a
                // blocked word was found.
                if (!ValidaPalavroes(txtFrase.Text))
                {
                    string cScript = "alert('Sua frase contém palavras inadequadas.');";
                    ScriptManager.RegisterClientScriptBlock(this.Page, typeof(Page), "Mensagem", cScript, true);
                }
                else
                {
                    // The phrase is stored before redirecting because Preview.aspx,
                    // imagemGerada.ashx and Cartaz.aspx all read it from Session.
                    Session["Frase"] = txtFrase.Text;
                    Response.Redirect("Preview.aspx");
                }
            }
        }

        public static bool ValidaPalavroes(string pPalavra)
        {
            // Dots, slashes and backslashes are stripped first, so a word split by them still
            // matches. For example, "a.b/c" is checked as "abc".
            pPalavra = pPalavra.Replace(".", "").Replace("/", "").Replace("\\", "");

            // A semicolon-separated list of blocked words. An entry with a leading or trailing
            // space matches only where the phrase has that space. The list must never gain an
            // empty entry, such as ";;" or a trailing ";", because Contains("") is true and every
            // phrase would then be rejected.
            string palavroes = "anus;ânus;babaca;babaovo;bagos;baitola;besta;bicha;bisca;biscate;bixa;boceta;boiola;bolagato;bolcat;boquete;bosseta;bosta;bostana;bronha;buceta;bunda;burro;busseta;cabecuda;cacete;cachorra;cadela;caga;cagado;cagao;cagona;canalha;caralho;cassete;chana;chaninha;checheca;chereca;cherereca;chifrudo;chochota;chochota;chota;chota;chupado;cocaina;coco;corno;corrupto;cretino; cu;cú;curalho;cuzao;cuzão;cuzuada;cuzudo;debilo;demonio;doido;egua;escroto;estupido;fdp;fedido;fedor;fedorenta;feia;feio;felaçao;filhadaputa;filhodaputa;foda;fornica;fudecao;fudendo;fudido;fudido;gay;gonorrea;gonorreia;gosmento;homosexual;homossexual;idiota;imbecil;infeliz;iscroto;ladra;ladrao;leprosa;leproso;lesbica;macaca;macaco;machona;machorra;manguaca;masturba;masturbo;meleca;merda;mija;mijada;mijado;mijo;mocrea;mocreia;moleca;moleque;nariguda;narigudo;nojenta;nojento;otaria;otária;otario;otário;pariu;paspalhão;paspalho;pau;peida;peido;pemba;penis;pentelho;perereca;pica;picao;pilantra;piranha;piru;porra;prostibulo;prostituta;punheta;punhetao;punhetinha;pus;pustula;puta;puta ;putaria;puts;puxasaco;puxassaco;rabao;rabuda;rabudo;rachadinha;rachadinho;ramelao;rapariga;retadardo;retardada;ridicula;ridiculo;rola;rolao;rolinha;rosca;safada;safado;sapatao;sifilis;siririca;tarada;tarado;testuda;testudo;tezao;tezuda;trocha;troucha;trouxa;troxa;vaca;vagabunda;vagabundo;vagina;veado;viadinho;viado;viado;xana;xaninha;xerereca;xexeca;xota;xoxota";

            string[] palavras = palavroes.Split(';');

            bool legal = true;
            foreach (string pal in palavras)
            {
                // A substring test on the lowercased phrase, so a blocked word inside a longer
                // word also rejects it. The first hit ends the loop.
                if (pPalavra.ToLower().Contains(pal))
                {
                    legal = false;
                    break;
                }
            }
            return legal;
        }
    }
}
