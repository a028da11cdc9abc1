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
        private void ctrlAllegato_ReadAllegato(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonStampa_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonExport_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripApriDef_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonZoomOut_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonZoomIn_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonActualSize_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonFitPage_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonLarghezza_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonRuotaAntiorario_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripButtonButtonOrario_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void toolStripTextBoxZoom_KeyDown(object sender, KeyEventArgs e) { throw new NotImplementedException(); }
        private void buttonSearchPdf_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void buttonNextResult_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void copyToolStripMenuItem_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void printDocument1_BeginPrint(object sender, PrintEventArgs e) { throw new NotImplementedException(); }
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e) { throw new NotImplementedException(); }
    }
}
