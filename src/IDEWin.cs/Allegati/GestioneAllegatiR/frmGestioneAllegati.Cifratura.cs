using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using Beans;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    public partial class frmGestioneAllegati
    {
        private void CriptMassivoAllegati(List<ExtendedAttachment> allegati) { throw new NotImplementedException(); }
    }
}
