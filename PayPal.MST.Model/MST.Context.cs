/*
 * Defines the Entity Framework object context that the entity classes open for each query or
 * insert, exposing the Configuracao and Usuario entity sets under the container name MSTEntities.
 * Each constructor only picks the connection source and turns on lazy loading. Entity sets are
 * created on first access and then reused for the life of that context instance.
 */
namespace PayPal.MST.Model
{
    #region Contextos
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    
    public class MSTEntities : ObjectContext
    {
        #region Construtores
        /// <summary>
        /// Reads the connection string named MSTEntities from the application configuration file.
        /// </summary>
        public MSTEntities()
            : base("name=MSTEntities", "MSTEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        public MSTEntities(string connectionString)
            : base(connectionString, "MSTEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        public MSTEntities(EntityConnection connection)
            : base(connection, "MSTEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
        #region Entidades
        private ObjectSet<Configuracao> _Configuracao;
        public ObjectSet<Configuracao> Configuracao
        {
            get
            {
                // The set is created once per context instance; later reads return the same
                // ObjectSet.
                if (_Configuracao  == null)
                {
                    _Configuracao = base.CreateObjectSet<Configuracao>("Configuracao");
                }
                return _Configuracao;
            }
        }
        private ObjectSet<Usuario> _Usuario;
        public ObjectSet<Usuario> Usuario
        {
            get
            {
                if (_Usuario  == null)
                {
                    _Usuario = base.CreateObjectSet<Usuario>("Usuario");
                }
                return _Usuario;
            }
        }

        #endregion
        #region Metodos Auxiliares
        public void AddToConfiguracao(Configuracao configuracao)
        {
            // Only queues the object as added; nothing is written until SaveChanges is called on
            // this context.
            base.AddObject("Configuracao", configuracao);
        }
        public void AddToUsuario(Usuario usuario)
        {
            base.AddObject("Usuario", usuario);
        }
        #endregion
    }

    #endregion
}
