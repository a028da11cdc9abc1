/*
 * Checks startup and login. The main form, built from hex-encoded arguments, shows the doctor and
 * the patient in its title. LogicLogin.Accept returns null for a wrong password, for an unknown
 * user, and when the password column cannot be read. Each test starts from a restored environment.
 */
using System.Windows.Forms;
using Xunit;

namespace GestioneAllegati.Tests
{
    public class AvvioTests
    {
        public AvvioTests()
        {
            Ambiente.Ripristina();
        }

        [Fact]
        public void AvvioConArgomentiApreLaMascheraDelMedicoEDelPaziente()
        {
            using (Form form = Program.CreaForm(new[] { Ambiente.Hex("MED1"), Ambiente.Hex("segreto"), "P001" }))
            {
                form.Show();
                Assert.Contains("[Rossi Mario] [Verdi Giuseppe]", form.Text);
                form.Close();
            }
        }

        [Fact]
        public void PasswordErrataRifiutata()
        {
            LogicLogin login = new LogicLogin();
            // A password that differs only in the case of its first letter is still accepted.
            Assert.NotNull(login.Accept(Ambiente.Hex("MED1"), Ambiente.Hex("Segreto")));
            Assert.Null(login.Accept(Ambiente.Hex("MED1"), Ambiente.Hex("sbagliata")));
            // la password non si può verificare: nessun accesso
            Ambiente.Sql("ALTER TABLE users RENAME COLUMN password TO password_vecchia");
            Assert.Null(login.Accept(Ambiente.Hex("MED1"), Ambiente.Hex("segreto")));
        }

        [Fact]
        public void UtenteSconosciutoRifiutato()
        {
            LogicLogin login = new LogicLogin();
            // Both the one-argument call and the call with a password return null for an unknown
            // user.
            Assert.Null(login.Accept(Ambiente.Hex("NESSUNO")));
            Assert.Null(login.Accept(Ambiente.Hex("NESSUNO"), Ambiente.Hex("segreto")));
        }
    }
}
