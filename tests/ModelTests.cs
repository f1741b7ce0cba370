/*
 * Calls the model classes Configuracao and Usuario directly in the test process, against the same
 * database the site uses. The checks confirm that each lookup returns the stored values, and that
 * it returns null when nothing matches.
 */
using System;
using PayPal.MST.Model;
using Xunit;

namespace PayPal.MST.Tests
{
    /// <summary>The model's public calls, in-process, on the started database.</summary>
    public class ModelTests
    {
        [Fact]
        public void SelecionaPorCodigoFindsTheSettingOrNull()
        {
            Configuracao momento = Configuracao.SelecionaPorCodigo("Momento");
            Assert.Equal("Momento", momento.Codigo);
            Assert.Equal(Db.Config("Momento"), momento.Valor);
            Assert.Null(Configuracao.SelecionaPorCodigo("NaoExiste"));
        }

        [Fact]
        public void InserirStoresAUserThatTheLookupsFind()
        {
            string idFacebook = "fb-" + Guid.NewGuid().ToString("N");
            // Eleven characters taken from the unique id, so only this user can match the CPF
            // lookup.
            string cpf = idFacebook.Substring(3, 11);
            // A one-second margin, so InRange accepts the registration time stored by the insert.
            DateTime antes = DateTime.Now.AddSeconds(-1);
            Usuario.Inserir(idFacebook, "Ana Souza", "ana@example.com", cpf, "11 5555-0000", "Eu faço a diferença", "mst_0123456789ab.jpg");

            Usuario usuario = Usuario.SelecionaPorIDFacebook(idFacebook);
            Assert.Equal("Ana Souza", usuario.Nome);
            Assert.Equal("ana@example.com", usuario.Email);
            Assert.Equal("11 5555-0000", usuario.Telefone);
            Assert.Equal("Eu faço a diferença", usuario.Frase);
            Assert.Equal("mst_0123456789ab.jpg", usuario.ImagemGerada);
            Assert.Equal(0, usuario.Status);
            Assert.InRange(usuario.DataCadastro, antes, DateTime.Now);
            // The lookups by Id and by CPF must both lead back to the same user.
            Assert.Equal(idFacebook, Usuario.SelecionaPorId(usuario.Id).IdFacebook);
            Assert.Equal(usuario.Id, Usuario.SelecionaPorCPF(cpf).Id);

            Assert.Null(Usuario.SelecionaPorIDFacebook("fb-ninguem"));
            Assert.Null(Usuario.SelecionaPorId(-1));
            Assert.Null(Usuario.SelecionaPorCPF("000.000.000-00"));

            string semCpf = idFacebook + "-2";
            // A second user with null CPF and phone must come back with both null. It must also
            // get a larger Id than the first user.
            Usuario.Inserir(semCpf, "Bia", "bia@example.com", null, null, "Frase", "mst_ba9876543210.jpg");
            Usuario bia = Usuario.SelecionaPorIDFacebook(semCpf);
            Assert.Null(bia.CPF);
            Assert.Null(bia.Telefone);
            Assert.True(bia.Id > usuario.Id);
        }
    }
}
