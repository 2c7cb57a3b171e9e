/*
 * Splits rendered text on "<br>" into lines and prints only those marked printable.
 * LimpiarCondicionales must run before ToString for blank conditional lines to be dropped.
 */
namespace PribeBex.Base.Utils.RawPrint
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class LineasImpresionPlantilla : List<LineaImpresionPlantilla>
    {
        public LineasImpresionPlantilla(string Texto)
        {
            if (Texto != null)
            {
                List<string> lineas = new List<string>(Texto.Split(new[] { "<br>" }, StringSplitOptions.None));
                lineas.ForEach(m => this.Add(new LineaImpresionPlantilla(m)));
            }
        }

        public List<LineaImpresionPlantilla> LineasAImprimir()
        {
            return this.Where(l => l.AplicaImpresion).ToList();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            this.LineasAImprimir().ForEach(m => sb.AppendLine(m.Linea));

            return sb.ToString();
        }

        public void LimpiarCondicionales(EmulacionImpresionBase emulacionImpresion)
        {
            this.Where(l => l.EsCondicional).ToList().ForEach(l =>
                {
                    byte[] bytes = emulacionImpresion.Sustituir(l.Linea, true);
                    // A conditional line stops printing when every emulated byte is a space (32).
                    // An empty byte array counts as all spaces, so that line is dropped too.
                    l.AplicaImpresion = !bytes.ToList().TrueForAll(b => b == 32);
                });
        }
    }
}
