/*
 * Maps one row of the Configuracao entity set to an object tracked by Entity Framework and offers
 * a lookup by code. SelecionaPorCodigo opens its own MSTEntities context, queries the Configuracao
 * set and disposes the context before returning, so each call is a separate database round trip.
 * Every property setter reports the change to the tracker before and after writing its backing
 * field. CreateConfiguracao fills all four required properties of a new, unattached instance.
 */
namespace PayPal.MST.Model
{
    #region Contextos
    
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    #endregion
    
    #region Entidades
    
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="PayPal.MST.Model", Name="Configuracao")]
    public class Configuracao : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Returns the first row whose Codigo equals pCodigo, or null when none matches. The query
        /// has no ordering, so if two rows share a code, which one comes back is not fixed by this
        /// code.
        /// </summary>
        public static Configuracao SelecionaPorCodigo(string pCodigo) {
            using (MSTEntities PayPal_MSTContext = new MSTEntities()) {
                Configuracao retorno = PayPal_MSTContext.Configuracao.Where(conf => conf.Codigo.Equals(pCodigo)).FirstOrDefault();
                return retorno;
            }
        }
        
        /// <summary>
        /// Create a new Configuracao object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="codigo">Initial value of the Codigo property.</param>
        /// <param name="descricao">Initial value of the Descricao property.</param>
        /// <param name="valor">Initial value of the Valor property.</param>
        public static Configuracao CreateConfiguracao(global::System.Int32 id, global::System.String codigo, global::System.String descricao, global::System.String valor)
        {
            // The object is not added to any context here; AddToConfiguracao and SaveChanges on an
            // MSTEntities instance are needed to store it.
            Configuracao configuracao = new Configuracao();
            configuracao.Id = id;
            configuracao.Codigo = codigo;
            configuracao.Descricao = descricao;
            configuracao.Valor = valor;
            return configuracao;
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
                // Only the key setter skips notification when the value is unchanged; the string
                // setters below report a change on every assignment, even of the same value.
                if (_Id != value)
                {
                    // ReportPropertyChanging comes before the field write and
                    // ReportPropertyChanged after it, so the change tracker sees the value both
                    // before and after the change.
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int32 _Id;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Codigo
        {
            get
            {
                return _Codigo;
            }
            set
            {
                ReportPropertyChanging("Codigo");
                // Passing false marks the column as non-nullable, so SetValidValue throws a
                // ConstraintException when value is null; Descricao and Valor follow the same
                // rule.
                _Codigo = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Codigo");
            }
        }
        private global::System.String _Codigo;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Descricao
        {
            get
            {
                return _Descricao;
            }
            set
            {
                ReportPropertyChanging("Descricao");
                _Descricao = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Descricao");
            }
        }
        private global::System.String _Descricao;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Valor
        {
            get
            {
                return _Valor;
            }
            set
            {
                ReportPropertyChanging("Valor");
                _Valor = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Valor");
            }
        }
        private global::System.String _Valor;

        #endregion

    }
    
    #endregion
    
}
