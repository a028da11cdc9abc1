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
        private void nuovoToolStripMenuItem_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void daSannerToolStripMenuItem_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonSalvaNota_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonDelete_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonCollegaAcc_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
    }
}
