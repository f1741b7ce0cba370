/*
 * Maps one row of the Usuario entity set, a participant record keyed by Id that holds a Facebook
 * identifier, contact data, a phrase, a generated image reference, a participation status and a
 * registration time. The static lookups and Inserir each open a short-lived MSTEntities context,
 * run one query or one insert, and dispose it, so no context is shared between calls. Status holds
 * a StatusParticipacao value cast to Int16, and Inserir sets it to NovaParticipacao for every new
 * record. Setters notify the change tracker around each write, and required string columns reject
 * null.
 */
namespace PayPal.MST.Model
{
    #region Contextos
    using System;
    using System.Data;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.Web;
    #endregion

    #region Entidades
    
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="PayPal.MST.Model", Name="Usuario")]
    public class Usuario : EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Returns the user with this key, or null when none exists; the context is disposed before
        /// the entity reaches the caller.
        /// </summary>
        public static Usuario SelecionaPorId(int pId) {
            using (MSTEntities PayPal_MSTContext = new MSTEntities()) {
                Usuario retorno = PayPal_MSTContext.Usuario.Where(us => us.Id.Equals(pId)).FirstOrDefault();
                return retorno;
            }
        }

        /// <summary>
        /// Matches IdFacebook exactly and returns the first hit or null. The query has no ordering,
        /// so with duplicate identifiers the row returned is not fixed here.
        /// </summary>
        public static Usuario SelecionaPorIDFacebook(string pIDFacebook) {
            using (MSTEntities PayPal_MSTContext = new MSTEntities()) {
                Usuario retorno = PayPal_MSTContext.Usuario.Where(us => us.IdFacebook.Equals(pIDFacebook)).FirstOrDefault();
                return retorno;
            }
        }

        /// <summary>
        /// Same pattern as SelecionaPorIDFacebook, applied to the nullable CPF column; returns null
        /// when no row matches.
        /// </summary>
        public static Usuario SelecionaPorCPF(string pCPF) {
            using (MSTEntities PayPal_MSTContext = new MSTEntities()) {
                Usuario retorno = PayPal_MSTContext.Usuario.Where(us => us.CPF.Equals(pCPF)).FirstOrDefault();
                return retorno;
            }
        }

        /// <summary>
        /// Builds and saves a new participant in one context. Id is not assigned here, and Status
        /// and DataCadastro are set by the method rather than taken from the caller.
        /// </summary>
        public static void Inserir(string pIdFacebook, string pNome, string pEmail, string pCPF, string pTelefone, string pFrase, string pImagemGerada) {
            try {
                using (MSTEntities PayPal_MSTContext = new MSTEntities()) {
                    Usuario novoUsuario = new Usuario();
                    // IdFacebook, Nome, Email, Frase and ImagemGerada are non-nullable, so a null
                    // argument for any of them throws in its setter before anything is saved. CPF
                    // and Telefone accept null.
                    novoUsuario.IdFacebook = pIdFacebook;
                    novoUsuario.Nome = pNome;
                    novoUsuario.Email = pEmail;
                    novoUsuario.CPF = pCPF;
                    novoUsuario.Telefone = pTelefone;
                    novoUsuario.Frase = pFrase;
                    novoUsuario.ImagemGerada = pImagemGerada;
                    // Every new record starts as NovaParticipacao, stored as 0 in the Int16 Status
                    // column.
                    novoUsuario.Status = (short)Constantes.StatusParticipacao.NovaParticipacao;
                    // Uses the server's local time, not UTC.
                    novoUsuario.DataCadastro = DateTime.Now;

                    PayPal_MSTContext.AddToUsuario(novoUsuario);
                    // This call writes the insert; a failure here or in any setter above lands in
                    // the catch below.
                    PayPal_MSTContext.SaveChanges();
                }
            } catch (Exception ex) {
                // Logs the message as a warning on the ASP.NET trace of the current request before
                // rethrowing.
                HttpContext.Current.Trace.Warn("PayPal.MST.Model.Usuario.Inserir -> ", ex.Message);
                // The caller receives a new plain Exception that carries only the original
                // message, not its type or an inner exception.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Create a new Usuario object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="idFacebook">Initial value of the IdFacebook property.</param>
        /// <param name="nome">Initial value of the Nome property.</param>
        /// <param name="email">Initial value of the Email property.</param>
        /// <param name="frase">Initial value of the Frase property.</param>
        /// <param name="imagemGerada">Initial value of the ImagemGerada property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        /// <param name="dataCadastro">Initial value of the DataCadastro property.</param>
        public static Usuario CreateUsuario(global::System.Int32 id, global::System.String idFacebook, global::System.String nome, global::System.String email, global::System.String frase, global::System.String imagemGerada, global::System.Int16 status, global::System.DateTime dataCadastro)
        {
            // CPF and Telefone are left unset because they are the only nullable columns. The new
            // object is not attached to any context.
            Usuario usuario = new Usuario();
            usuario.Id = id;
            usuario.IdFacebook = idFacebook;
            usuario.Nome = nome;
            usuario.Email = email;
            usuario.Frase = frase;
            usuario.ImagemGerada = imagemGerada;
            usuario.Status = status;
            usuario.DataCadastro = dataCadastro;
            return usuario;
        }

        #endregion

        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // As in Configuracao, only the key setter skips notification for an unchanged
                // value.
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int32 _Id;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IdFacebook
        {
            get
            {
                return _IdFacebook;
            }
            set
            {
                ReportPropertyChanging("IdFacebook");
                // Passing false makes SetValidValue throw a ConstraintException on null, as it
                // does for every non-nullable string in this class.
                _IdFacebook = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("IdFacebook");
            }
        }
        private global::System.String _IdFacebook;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Nome
        {
            get
            {
                return _Nome;
            }
            set
            {
                ReportPropertyChanging("Nome");
                _Nome = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Nome");
            }
        }
        private global::System.String _Nome;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Email
        {
            get
            {
                return _Email;
            }
            set
            {
                ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Email");
            }
        }
        private global::System.String _Email;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String CPF
        {
            get
            {
                return _CPF;
            }
            set
            {
                ReportPropertyChanging("CPF");
                // Passing true lets CPF hold null, matching IsNullable=true; Telefone does the
                // same.
                _CPF = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CPF");
            }
        }
        private global::System.String _CPF;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Telefone
        {
            get
            {
                return _Telefone;
            }
            set
            {
                ReportPropertyChanging("Telefone");
                _Telefone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Telefone");
            }
        }
        private global::System.String _Telefone;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Frase
        {
            get
            {
                return _Frase;
            }
            set
            {
                ReportPropertyChanging("Frase");
                _Frase = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Frase");
            }
        }
        private global::System.String _Frase;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ImagemGerada
        {
            get
            {
                return _ImagemGerada;
            }
            set
            {
                ReportPropertyChanging("ImagemGerada");
                _ImagemGerada = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ImagemGerada");
            }
        }
        private global::System.String _ImagemGerada;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 Status
        {
            get
            {
                return _Status;
            }
            set
            {
                ReportPropertyChanging("Status");
                // Any Int16 is accepted; the setter does not check that the value is a defined
                // StatusParticipacao member.
                _Status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
            }
        }
        private global::System.Int16 _Status;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DataCadastro
        {
            get
            {
                return _DataCadastro;
            }
            set
            {
                ReportPropertyChanging("DataCadastro");
                // Stored as given; Inserir supplies DateTime.Now.
                _DataCadastro = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DataCadastro");
            }
        }
        private global::System.DateTime _DataCadastro;

        #endregion

    }
    
    #region Constantes

    /// <summary>
    /// Holds the enums used by the model; StatusParticipacao values are stored in Usuario.Status
    /// after a cast to short.
    /// </summary>
    public class Constantes {
        /// <summary>
        /// These numeric values are what Usuario.Status stores, so changing them would change the
        /// meaning of existing rows.
        /// </summary>
        public enum StatusParticipacao { NovaParticipacao = 0, PreAprovada = 1, Aprovada = 2, Vencedor = 3 }
        /// <summary>
        /// Starts at 1, unlike StatusParticipacao, which starts at 0.
        /// </summary>
        public enum MomentoConcurso { Momento1 = 1, Momento2 = 2, Momento3 = 3 }
    }

    #endregion

    #endregion
}
