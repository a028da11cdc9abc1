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
        private void DoCloudActions() { throw new NotImplementedException(); }
        private void PopolaListaAllegatiCloud(List<Allegato> lst) { throw new NotImplementedException(); }
        private bool UploadMassivoAllegati(List<ExtendedAttachment> allegati, LogicCloud cloud, ref string res, ref int cntInviati) { throw new NotImplementedException(); }
        private void toolStripButtonInviaTuttiCloud_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonUpload_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonDownload_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonCancellaSoloCloud_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonVisualizzazioneCloud_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void radioButtonFiltroCloud_CheckedChanged(object sender, EventArgs e) { throw new NotImplementedException(); }
    }
}
