/*
 * Fills a plain-text print template from a list of records. The constructor turns each object into
 * a dictionary. Setting Plantilla normalises its line markers and splits it into header, detail
 * and footer sections. Procesar then replaces the ct, cz, cfc and cm tags in each section: the
 * header and footer use the first record, and the detail section is repeated for every record.
 * Each result is split into LineasImpresionPlantilla lines. ToString joins the three sections only
 * after Procesar has filled them, which Valido reports.
 */
namespace PribeBex.Base.Utils.RawPrint
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using PribeBex.Base.Tipos;
    using PribeBex.Base.Utils.Diccionarios;
    using PribeBex.Base.Utils.RawPrint.ConvertidoresCampos;
    using PribeBex.Base.Utils.Texto;

    public class ImpresionTextoPlantilla
    {
        private readonly List<Dictionary<string, object>> datos;

        private string plantilla;

        private string plantillaDetalles;

        private string plantillaEncabezado;

        private string plantillaPie;

        public ImpresionTextoPlantilla(string Plantilla, IEnumerable<object> Data)
        {
            this.Plantilla = Plantilla;
            this.datos = new List<Dictionary<string, object>>();
            if (Data != null)
            {
                foreach (object item in Data)
                {
                    this.datos.Add(item.ADiccionario());
                }
            }
        }

        public LineasImpresionPlantilla LipEncabezado { get; private set; }

        public LineasImpresionPlantilla LipDetalles { get; private set; }

        public LineasImpresionPlantilla LipPie { get; private set; }

        public string Plantilla
        {
            get
            {
                return this.plantilla;
            }

            set
            {
                this.plantilla = value;
                if (this.plantilla != null)
                {
                    // Putting "<br>" after each "<brc>" ends the conditional line at its marker.
                    // This lets LineasImpresionPlantilla split there and LineaImpresionPlantilla
                    // flag that line.
                    this.plantilla = this.plantilla.Replace("<brc>", "<brc><br>");
                    // Source newlines are removed, so only "<br>" markers break lines.
                    this.plantilla = this.plantilla.Replace(Environment.NewLine, null);
                }

                // This runs on every assignment; a null or blank template clears all three section
                // templates.
                this.DesglosarPlantilla();
            }
        }

        public string Encabezado { get; private set; }

        public string Detalles { get; private set; }

        public string Pie { get; private set; }

        /// <summary>
        /// True only after Procesar has run with at least one record; on a fresh instance with no
        /// data it stays false.
        /// </summary>
        public bool Valido
        {
            get
            {
                return this.LipEncabezado != null && this.LipDetalles != null && this.LipPie != null;
            }
        }

        /// <summary>
        /// Key is the whole tag text, such as "&lt;ct Nombre 10 d&gt;", so a tag that repeats is
        /// converted once. A field missing from the record becomes "?", still fitted to the tag's
        /// width.
        /// </summary>
        private void RegistrarEnDiccionario(Tag tagActual, Dictionary<string, object> record, Dictionary<string, string> diccionarioReemplazos, ConvertidorCampoBase convertidor)
        {
            if (diccionarioReemplazos.ContainsKey(tagActual.Key))
            {
                // Ya ha sido procesado, continuar
                return;
            }

            if (record.ContainsKey(tagActual.Campo))
            {
                // Registrarlo en el diccionario de semireemplazo
                diccionarioReemplazos[tagActual.Key] = tagActual.ResultadoFormateado(convertidor.Convertir(tagActual, record[tagActual.Campo]));
                return;
            }

            diccionarioReemplazos[tagActual.Key] = tagActual.ResultadoFormateado("?");
        }

        private string ParseRecordPlantilla(Dictionary<string, object> record, string Plantilla)
        {
            string resultado = Plantilla;
            // The passes run in a fixed order, and each pass scans the text already rewritten by
            // the one before.
            resultado = this.ParseRecordTagPlantilla(record, resultado, "ct", new ConvertidorCampoTexto());
            resultado = this.ParseRecordTagPlantilla(record, resultado, "cz", new ConvertidorCampoNumeroCeros());
            resultado = this.ParseRecordTagPlantilla(record, resultado, "cfc", new ConvertidorCampoFecha());
            resultado = this.ParseRecordTagPlantilla(record, resultado, "cm", new ConvertidorCampoMoneda());

            return resultado;
        }

        /// <summary>
        /// All tags are collected from the unchanged text first and replaced only afterwards. This
        /// keeps each Siguiente offset valid while scanning continues.
        /// </summary>
        public string ParseRecordTagPlantilla(Dictionary<string, object> record, string Plantilla, string nombreTag, ConvertidorCampoBase convertidor)
        {
            Dictionary<string, string> diccionarioReemplazos = new Dictionary<string, string>();

            string plantillaVirgen = Plantilla;
            int desde = 0;
            bool okay = true;
            do
            {
                Tag tagActual = this.ParseTag(plantillaVirgen, desde, nombreTag);
                okay = tagActual != null;
                if (okay)
                {
                    this.RegistrarEnDiccionario(tagActual, record, diccionarioReemplazos, convertidor);
                    desde = tagActual.Siguiente;
                }
            }
            while (okay);

            // Ahora se hace el reemplazo
            diccionarioReemplazos.ToList().ForEach(r => plantillaVirgen = plantillaVirgen.Replace(r.Key, r.Value));

            return plantillaVirgen;
        }

        /// <summary>
        /// The opening includes a trailing space so "&lt;ct " does not match longer tag names. For
        /// example, in "A&lt;ct Nombre 10&gt;B" the key is "&lt;ct Nombre 10&gt;", the content is
        /// "Nombre 10", and Siguiente is 15. Null text or a missing "&gt;" returns null.
        /// </summary>
        public Tag ParseTag(string texto, int desde, string nombre)
        {
            string apertura = string.Format("<{0} ", nombre);
            int inicio = texto?.IndexOf(apertura, desde) ?? -1;
            if (inicio > -1)
            {
                int fin = texto.IndexOf(">", inicio + apertura.Length);
                if (fin > -1)
                {
                    string contenido = texto.Substring(inicio + apertura.Length, fin - inicio - apertura.Length);
                    return new Tag(texto.Substring(inicio, fin - inicio + 1), contenido, fin + 1);
                }
            }

            return null;
        }

        private void DesglosarPlantilla()
        {
            if (string.IsNullOrWhiteSpace(this.plantilla))
            {
                this.plantillaEncabezado = null;
                this.plantillaDetalles = null;
                this.plantillaPie = null;
                return;
            }

            string[] lineasEncabezado = null;

            string[] lineasDetalle = null;

            string[] lineasPie = null;

            // Encabezado
            this.plantillaEncabezado = this.plantilla.TextoEntreTag("enc_i", ref lineasEncabezado);

            // Pie
            this.plantillaPie = this.plantilla.TextoEntreTag("pie_i", ref lineasPie);

            // Detalles
            this.plantillaDetalles = this.plantilla.TextoEntreTag("detalle", ref lineasDetalle);
        }

        /// <summary>
        /// The header and footer are filled from the first record only. With no records the Lip
        /// properties are left as they were, so Valido stays false on a fresh instance.
        /// </summary>
        public void Procesar()
        {
            if (this.datos.Any())
            {
                this.LipEncabezado = new LineasImpresionPlantilla(
                    this.ParseRecordPlantilla(this.datos[0], this.plantillaEncabezado));

                StringBuilder sb = new StringBuilder();

                // Each record's detail text is appended with no separator, so its own "<br>"
                // markers decide where lines break.
                this.datos.ForEach(d => sb.Append(this.ParseRecordPlantilla(d, this.plantillaDetalles)));
                this.LipDetalles = new LineasImpresionPlantilla(sb.ToString());

                this.LipPie = new LineasImpresionPlantilla(
                    this.ParseRecordPlantilla(this.datos[0], this.plantillaPie));

                return;
            }

            // Está vacío
            this.Encabezado = string.Empty;
            this.Pie = string.Empty;
            this.Detalles = string.Empty;
        }

        public override string ToString()
        {
            if (this.Valido)
            {
                StringBuilder sb = new StringBuilder();
                // Each section's ToString writes its printable lines, each followed by a newline.
                sb.Append(this.LipEncabezado);
                sb.Append(this.LipDetalles);
                sb.Append(this.LipPie);

                return sb.ToString();
            }

            return base.ToString();
        }
    }
}
