// Stand-in for Microsoft.Reporting.WinForms (the ReportViewer control), which NuGet does not serve.
// It is not a report renderer: RefreshReport reads the embedded report's data set fields and lists
// the rows bound to that data set under them, one column per field.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    public enum ZoomMode { FullPage, PageWidth, Percent }

    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class LocalReport
    {
        private string reportEmbeddedResource;
        internal Assembly Ensamblado;

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        public string ReportEmbeddedResource
        {
            get { return reportEmbeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { reportEmbeddedResource = value; Ensamblado = Assembly.GetCallingAssembly(); }
        }
    }

    public class ReportViewer : Control
    {
        private readonly DataGridView tabla = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public ReportViewer()
        {
            Controls.Add(tabla);
        }

        public LocalReport LocalReport { get; } = new LocalReport();

        public DisplayMode DisplayMode { get; private set; }

        public ZoomMode ZoomMode { get; set; }

        public void SetDisplayMode(DisplayMode mode)
        {
            DisplayMode = mode;
        }

        /// <summary>
        /// Unlike the library, which renders the report's layout, this only lists the first data
        /// set's fields in a grid, one row per item bound to it; ZoomMode and DisplayMode change
        /// nothing.
        /// </summary>
        public void RefreshReport()
        {
            string nombre = LocalReport.ReportEmbeddedResource;
            var flujo = LocalReport.Ensamblado?.GetManifestResourceStream(nombre ?? "");
            if (flujo == null) throw new InvalidOperationException("The report definition for report '" + nombre + "' has not been specified");
            XElement informe;
            using (flujo) informe = XElement.Load(flujo);
            XNamespace ns = informe.Name.Namespace;
            XElement dataSet = informe.Descendants(ns + "DataSet").First();
            ReportDataSource fuente = LocalReport.DataSources.First(d => d.Name == (string)dataSet.Attribute("Name"));

            var filas = new DataTable();
            var campos = dataSet.Descendants(ns + "Field").Select(c => (string)c.Element(ns + "DataField")).ToList();
            foreach (string campo in campos) filas.Columns.Add(campo, typeof(object));
            foreach (object elemento in (IEnumerable)ListBindingHelper.GetList(fuente.Value))
            {
                PropertyDescriptorCollection propiedades = TypeDescriptor.GetProperties(elemento);
                filas.Rows.Add(campos.Select(c => propiedades[c]?.GetValue(elemento)).ToArray());
            }
            tabla.DataSource = filas;
        }
    }
}
