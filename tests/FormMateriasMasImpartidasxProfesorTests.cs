/*
 * Drives the report form end to end against the database named in the program's own configuration.
 * Each test empties the tables and seeds reference rows with Limpia, inserts teachers, schedules
 * and subject history through the helpers, then opens the form. Private controls and the report
 * data set are read by reflection. Mostrar clicks the show button, and Espera pumps Windows
 * messages until the controls panel is enabled again, so all the work's results reach the test's
 * own thread.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MateriasMasImpartidasxProfesor.Tests
{
    public class FormMateriasMasImpartidasxProfesorTests
    {
        /// <summary>
        /// Terms come from both the schedule and the activities tables: S1 of cycle Y-(Y+1) is
        /// listed as AGO-DIC Y and S2 as ENE-JUN Y+1, and the 'VE' row gives no term.
        /// </summary>
        [Fact]
        public void AlAbrirListaLosCiclosS1yS2DelMasNuevoAlMasViejo()
        {
            Limpia();
            Ejecuta("INSERT INTO dbo.ProfesoresMateriasHorario VALUES (1, '2025-2026', 'S2'), (1, '2026-2027', 'S1'), (1, '2026-2027', 'VE')");
            Ejecuta("INSERT INTO dbo.ProfesoresActividades VALUES ('2024-2025', 'S1')");
            using (Form form = Abre())
            {
                Assert.Equal(new[] { "AGO-DIC 2026", "ENE-JUN 2026", "AGO-DIC 2024" }, Campo<ComboBox>(form, "comboBoxINI").Items.Cast<string>());
                Assert.Equal("AGO-DIC 2026", Campo<TextBox>(form, "textBoxINI").Text);
                // Finals are only terms no earlier than the initial one, so with the newest chosen
                // there is just that one.
                Assert.Equal(new[] { "AGO-DIC 2026" }, Campo<ComboBox>(form, "comboBoxFIN").Items.Cast<string>());
                Assert.Equal("AGO-DIC 2026", Campo<TextBox>(form, "textBoxFIN").Text);
            }
        }

        [Fact]
        public void ElegirElCicloInicialFiltraLosFinalesYConservaOReiniciaElFinal()
        {
            Limpia();
            Ejecuta("INSERT INTO dbo.ProfesoresMateriasHorario VALUES (1, '2024-2025', 'S2'), (1, '2025-2026', 'S1'), (1, '2025-2026', 'S2')");
            using (Form form = Abre())
            {
                ComboBox inicial = Campo<ComboBox>(form, "comboBoxINI"), final = Campo<ComboBox>(form, "comboBoxFIN");
                // Choosing ENE-JUN 2025, the oldest, offers all three as finals and keeps ENE-JUN
                // 2026 as the final, since it is still in range.
                inicial.SelectedIndex = 2;
                Assert.Equal(new[] { "ENE-JUN 2026", "AGO-DIC 2025", "ENE-JUN 2025" }, final.Items.Cast<string>());
                Assert.Equal("ENE-JUN 2026", Campo<TextBox>(form, "textBoxFIN").Text);
                final.SelectedIndex = 2;
                // The final, now ENE-JUN 2025, falls before the new initial AGO-DIC 2025, so the
                // final becomes the initial term itself.
                inicial.SelectedIndex = 1;
                Assert.Equal(new[] { "ENE-JUN 2026", "AGO-DIC 2025" }, final.Items.Cast<string>());
                Assert.Equal("AGO-DIC 2025", Campo<TextBox>(form, "textBoxINI").Text);
                Assert.Equal("AGO-DIC 2025", Campo<TextBox>(form, "textBoxFIN").Text);
            }
        }

        [Fact]
        public void MostrarLlenaElInformeConLosProfesoresDelRango()
        {
            Limpia();
            Profesor(1, "Ana", "2010-03-15", null, "2024-2025", "S2", new byte[] { 1, 2, 3 });
            Profesor(2, "Luis", "2015-11-20", null, "2025-2026", "S1");
            Profesor(3, "Eva", "2015-11-20", null, "2025-2026", "S2");
            Historial(1, 10, "Cálculo", 2, 1, "Matemáticas");
            Historial(1, 11, "Mecánica", 1, 2, "Física");
            Historial(2, 20, "Programación", 1, 3, "Computación");
            Historial(3, 30, "Química", 1, 4, "Química");
            Ejecuta("INSERT INTO dbo.ProfesoresActividades VALUES ('2023-2024', 'S1')");
            using (Form form = Abre())
            {
                // Initial terms are ENE-JUN 2026, AGO-DIC 2025, ENE-JUN 2025 and AGO-DIC 2023;
                // choosing ENE-JUN 2025 to AGO-DIC 2025 leaves out Eva, scheduled only in ENE-JUN
                // 2026.
                Campo<ComboBox>(form, "comboBoxINI").SelectedIndex = 2;
                Campo<ComboBox>(form, "comboBoxFIN").SelectedIndex = 1;
                Campo<Button>(form, "buttonMostrar").PerformClick();
                Assert.False(Campo<Panel>(form, "panelControles").Enabled);
                Assert.True(Campo<PictureBox>(form, "pictureBoxESPERA").Visible);

                DataRow[] filas = Espera(form);
                Assert.Equal(new[] { 1, 1, 2 }, filas.Select(f => (int)f["rpe_profesor"]));
                // Name fields fill only a teacher's first row, so Ana's second subject row has an
                // empty name.
                Assert.Equal(new[] { "Ana", "", "Luis" }, filas.Select(f => (string)f["nombre_profesor"]));
                Assert.Equal(new[] { "Cálculo", "Mecánica", "Programación" }, filas.Select(f => (string)f["nombre_materia"]));
                Assert.Equal(new byte[] { 1, 2, 3 }, filas[0]["fotografia"]);
                Assert.Equal(DBNull.Value, filas[2]["fotografia"]);
                Assert.True(Campo<Panel>(form, "panelControles").Enabled);
                Assert.False(Campo<PictureBox>(form, "pictureBoxESPERA").Visible);

                // A range with no schedule rows, a term only in the activities table, empties the report.
                Campo<ComboBox>(form, "comboBoxINI").SelectedIndex = 3;
                Campo<ComboBox>(form, "comboBoxFIN").SelectedIndex = 3;
                Assert.Empty(Mostrar(form));
                Assert.True(Campo<Panel>(form, "panelControles").Enabled);
            }
        }

        [Fact]
        public void ElCorteEsEl30PorCientoDeLaMateriaMasImpartidaRedondeado()
        {
            Limpia();
            // 30% of Ana's 7 is 2.1, rounded to 2, so B (2) stays and C (1) goes; 30% of Luis's 9
            // is 2.7, rounded to 3, keeping E and dropping F, which rules out both truncating and
            // rounding up.
            Profesor(1, "Ana", "2010-03-15", null);
            Historial(1, 10, "A", 7, 1, "Uno");
            Historial(1, 11, "B", 2, 1, "Uno");
            Historial(1, 12, "C", 1, 1, "Uno");
            Profesor(2, "Luis", "2010-03-15", null);
            Historial(2, 20, "D", 9, 1, "Uno");
            Historial(2, 21, "E", 3, 1, "Uno");
            Historial(2, 22, "F", 2, 1, "Uno");
            using (Form form = Abre())
                Assert.Equal(new[] { "A", "B", "D", "E" }, Mostrar(form).Select(f => (string)f["nombre_materia"]));
        }

        [Fact]
        public void LosPorcentajesDeAreaSumanCienYNingunoEsCero()
        {
            Limpia();
            // Ana's 11 times split 5/3/3 are 45.45%, 27.27% and 27.27%, which round to 99 in all;
            // the test expects 46, 27, 27.
            Profesor(1, "Ana", "2010-03-15", null);
            Historial(1, 10, "A", 5, 1, "Uno");
            Historial(1, 11, "B", 3, 2, "Dos");
            Historial(1, 12, "C", 3, 3, "Tres");
            Profesor(2, "Luis", "2010-03-15", null);
            // 256 against 1 is 99.6% against 0.4%, rounding to 100 and 0; the test expects 99 and
            // 1.
            Historial(2, 20, "D", 256, 1, "Uno");
            Historial(2, 21, "E", 1, 2, "Dos");
            using (Form form = Abre())
            {
                // Only rows with an area summary are kept; other areas and their percentages are
                // joined by CRLF, one per line.
                DataRow[] filas = Mostrar(form).Where(f => (string)f["area_predominante"] != "").ToArray();
                Assert.Equal(new[] { "Uno", "46", "Tres\r\nDos", "27\r\n27" }, Resumen(filas[0]));
                Assert.Equal(new[] { "Uno", "99", "Dos", "1" }, Resumen(filas[1]));
            }
        }

        [Fact]
        public void ElTiempoLaboradoCuentaAniosYMesesCumplidos()
        {
            Limpia();
            // Only whole years and months count: ten years from 2010-03-15 fall five days short on
            // 2020-03-10, giving 9 years 11 months, and from 29 February 2012, 28 February 2023
            // already makes 11 years.
            Profesor(1, "A", "2010-03-15", "2020-03-10");
            Profesor(2, "B", "2010-03-15", "2020-05-20");
            Profesor(3, "C", "2012-02-29", "2023-02-28");
            for (int rpe = 1; rpe <= 3; ++rpe) Historial(rpe, 10, "A", 1, 1, "Uno");
            using (Form form = Abre())
                Assert.Equal(new[] { "9 años, 11 meses", "10 años, 2 meses", "11 años, 0 meses" }, Mostrar(form).Select(f => (string)f["tiempo_laborado"]));
        }

        [Fact]
        public void CadaProfesorConHistorialDaSusFilasConSuCarreraAsignada()
        {
            Limpia();
            // From August on the current term is S1 of the cycle starting this year; before
            // August, S2 of the cycle that began last year.
            var (ciclo_actual, periodo_actual) = DateTime.Now.Month >= 8 ? (DateTime.Now.Year + "-" + (DateTime.Now.Year + 1), "S1")
                                                                        : (DateTime.Now.Year - 1 + "-" + DateTime.Now.Year, "S2");
            Profesor(1, "Ana", "2010-03-15", null);
            Profesor(2, "Luis", "2010-03-15", null);
            Profesor(3, "Eva", "2010-03-15", null);
            Historial(1, 10, "A", 4, 1, "Uno");
            Historial(3, 30, "C", 4, 1, "Uno");
            // Ana's assignment in the current term gives her ISC, Eva's only one is in 2000-2001
            // so she gets '___', and Luis, with no history, gives no row.
            Ejecuta("INSERT INTO dbo.ProfesoresxProgramaxArea VALUES (1, @p0, @p1, 1), (3, '2000-2001', 'S1', 1)", ciclo_actual, periodo_actual);
            using (Form form = Abre())
            {
                DataRow[] filas = Mostrar(form);
                Assert.Equal(new[] { "Ana", "Eva" }, filas.Select(f => (string)f["nombre_profesor"]));
                Assert.Equal(new[] { "ISC", "___" }, filas.Select(f => (string)f["carrera_asignada"]));
                Assert.All(filas, f => Assert.Equal("Uno", f["area_predominante"]));
            }
        }

        /// <summary>
        /// A missing "escolar" entry makes this initializer throw, so every test in the class
        /// fails.
        /// </summary>
        private static readonly string CADENA = ConfigurationManager.OpenExeConfiguration(typeof(FormMateriasMasImpartidasxProfesor).Assembly.Location)
                                                                     .ConnectionStrings.ConnectionStrings["escolar"].ConnectionString;

        private static void Ejecuta(string sql, params object[] valores)
        {
            using (SqlConnection conexion = new SqlConnection(CADENA))
            using (SqlCommand comando = new SqlCommand(sql, conexion))
            {
                for (int i = 0; i < valores.Length; ++i) comando.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
                conexion.Open();
                comando.ExecuteNonQuery();
            }
        }

        private static void Limpia()
        {
            foreach (string tabla in new[] { "ProfesoresMateriasHorario", "ProfesoresActividades", "ProfesoresxProgramaxArea", "Carreras", "Grados", "Facultad",
                                             "Profesores", "ProfesoresDatosFacultad", "HistorialMateriasLICxSEM_Profesores", "Impresion_MateriasPredominantesImparteProfesor" })
                Ejecuta("DELETE FROM dbo." + tabla);
            Ejecuta("INSERT INTO dbo.Carreras VALUES (1, 'ISC'); INSERT INTO dbo.Grados VALUES (1, 'Maestría'); INSERT INTO dbo.Facultad VALUES (5)");
        }

        /// <summary>
        /// The paternal surname is rpe padded to three digits, so rpe 1 gives "001"; the default
        /// term, 2025-2026 S2, is ENE-JUN 2026.
        /// </summary>
        private static void Profesor(int rpe, string nombre, string ingreso, string retiro, string ciclo = "2025-2026", string periodo = "S2", byte[] fotografia = null)
        {
            Ejecuta("INSERT INTO dbo.Profesores (rpe_profesor, apellido_paterno, apellido_materno, nombre, clave_grado, clave_entidad, clave_subentidad, horas_periodo1, horas_periodo2) " +
                    "VALUES (@p0, @p1, 'Materno', @p2, 1, 5, 5, 20, 18)", rpe, rpe.ToString("000"), nombre);
            if (fotografia != null) Ejecuta("UPDATE dbo.Profesores SET fotografia = @p1 WHERE rpe_profesor = @p0", rpe, fotografia);
            Ejecuta("INSERT INTO dbo.ProfesoresDatosFacultad VALUES (@p0, CAST(@p1 AS datetime), CAST(@p2 AS datetime))", rpe, ingreso, retiro);
            Ejecuta("INSERT INTO dbo.ProfesoresMateriasHorario VALUES (@p0, @p1, @p2)", rpe, ciclo, periodo);
        }

        // One history row per time taught, doubled while that stays within the count.
        private static void Historial(int rpe, int materia, string nombre, int veces, int area, string nombre_area)
        {
            // For 7 times: insert 1, copy to 2, copy to 4; doubling to 8 would pass 7, so single
            // inserts give 5, 6 and 7. For 256, one insert and eight copies.
            for (int n = 0; n < veces; n += n > 0 && n * 2 <= veces ? n : 1)
                Ejecuta(n > 0 && n * 2 <= veces ? "INSERT INTO dbo.HistorialMateriasLICxSEM_Profesores SELECT * FROM dbo.HistorialMateriasLICxSEM_Profesores WHERE rpe_profesor = @p0 AND clave_materia = @p1"
                                                : "INSERT INTO dbo.HistorialMateriasLICxSEM_Profesores VALUES (@p0, @p1, 'H', @p2, 'ISC', '2010', @p3, @p4)", rpe, materia, nombre, area, nombre_area);
        }

        private static Form Abre()
        {
            Form form = new FormMateriasMasImpartidasxProfesor(CADENA);
            form.Show();
            // Lets the form's load work run before the test reads its controls.
            Application.DoEvents();
            return form;
        }

        private static DataRow[] Mostrar(Form form)
        {
            Campo<Button>(form, "buttonMostrar").PerformClick();
            return Espera(form);
        }

        // Lets the form work until its controls come back, then gives the report table's rows.
        private static DataRow[] Espera(Form form)
        {
            Panel panel = Campo<Panel>(form, "panelControles");
            // Gives up after 60 seconds and returns whatever rows the table holds then.
            for (DateTime hasta = DateTime.Now.AddSeconds(60); !panel.Enabled && DateTime.Now < hasta; Thread.Sleep(10))
                Application.DoEvents();
            return Campo<escolarDataSet>(form, "escolarDataSet").Impresion_MateriasPredominantesImparteProfesor.Select();
        }

        private static string[] Resumen(DataRow fila)
        {
            return new[] { "area_predominante", "porcentaje_area_predominante", "participacion_otras_areas", "porcentaje_participacion_otras_areas" }
                   .Select(c => (string)fila[c]).ToArray();
        }

        private static T Campo<T>(Form form, string nombre)
        {
            // A wrong name makes GetField return null and the call throw NullReferenceException.
            return (T)form.GetType().GetField(nombre, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }
    }
}
