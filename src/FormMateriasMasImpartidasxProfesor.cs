/*
 * Builds a report of the subjects each professor teaches most, over a range of school cycles
 * picked in two combo boxes. On load, the table adapter gets the connection string and the
 * initial-cycle list is read. Choosing an initial cycle reloads the final-cycle list, which is
 * limited to cycles at or after it. Pressing Mostrar shows a wait image and hands the work to a
 * one-shot timer tick. The tick finds the professors with schedule rows in the range, reads their
 * details and subject counts, condenses each into a cutoff list and per-area percentages, inserts
 * print rows through the table adapter and refreshes the report viewer. The cycle DataTables back
 * the combo boxes, so row index and item index must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MateriasMasImpartidasxProfesor
{
    public partial class FormMateriasMasImpartidasxProfesor : Form
    {
        /// <summary>
        /// Set by the constructor and used by every direct query and by the table adapter.
        /// </summary>
        private string CADENA_CONEXION = "";
        /// <summary>
        /// Rows of the initial-cycle query, kept in the same order as the comboBoxINI items, so
        /// comboBoxINI.SelectedIndex indexes straight into this table.
        /// </summary>
        private DataTable CICLOS_INICILES = new DataTable();
        /// <summary>
        /// Holds the same pairing for comboBoxFIN; it is cleared and refilled each time the initial
        /// cycle changes.
        /// </summary>
        private DataTable CICLOS_FINALES = new DataTable();
        /// <summary>
        /// Maps each professor to a career for the current cycle and period; it is loaded on the
        /// first report run and reused while it holds rows.
        /// </summary>
        private DataTable CARRERAS_ASIGNADAS = new DataTable();

        public FormMateriasMasImpartidasxProfesor(string cadena_conexion)
        {
            // The connection string is stored before InitializeComponent; no query runs until the
            // Load handler.
            CADENA_CONEXION = cadena_conexion;
            InitializeComponent();
        }

        private void FormMateriasMasImpartidasxProfesor_Load(object sender, EventArgs e)
        {
            // This must come first, so the adapter points at the given database before any report
            // run uses it.
            cambiarCadenasDeConexion();
            cargaPeriodos();
        }

        private void cargaPeriodos()
        {
            // Lists the distinct S1 and S2 cycles found in schedules and in activities, each with
            // a readable label. S1 takes the first year of the key and S2 the second, so
            // "2019-2020" gives "AGO-DIC 2019" and "ENE-JUN 2020". UNION drops duplicates between
            // the two tables, and the newest cycle comes first.
            string instrucion_sql = " SELECT     TOP (100) PERCENT clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + " +
                                                                                                              "SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + " +
                                                                                                              "SUBSTRING(clave_ciclo_escolar, 6, 4)) AS descripcion " +
                                    " FROM         dbo.ProfesoresMateriasHorario " +
                                    " GROUP BY clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + " +
                                                                                                      "SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + " +
                                                                                                      "SUBSTRING(clave_ciclo_escolar, 6, 4)), clave_ciclo_escolar + periodo " +
                                    " HAVING      (periodo = 'S1') AND (clave_ciclo_escolar + periodo >= '0000-0001S1') OR " +
                                                                       "(periodo = 'S2') AND (clave_ciclo_escolar + periodo >= '0000-0001S1') " +
                                    " UNION " +
                                    " SELECT     TOP (100) PERCENT clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + " +
                                                                                                              "SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + " +
                                                                                                              "SUBSTRING(clave_ciclo_escolar, 6, 4)) AS descripcion " +
                                    " FROM         dbo.ProfesoresActividades " +
                                    " GROUP BY clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + " +
                                                                                                     "SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + " +
                                                                                                     "SUBSTRING(clave_ciclo_escolar, 6, 4)), clave_ciclo_escolar + periodo " +
                                    " HAVING      (periodo = 'S1') AND (clave_ciclo_escolar + periodo >= '0000-0001S1') OR " +
                                                                       "(periodo = 'S2') AND(clave_ciclo_escolar + periodo >= '0000-0001S1') " +
                                    " ORDER BY clave_ciclo_escolar DESC, periodo DESC ";
            consultaDatos(ref CICLOS_INICILES, instrucion_sql);

            // Items are added in row order, which keeps the index pairing with CICLOS_INICILES.
            for (int i = 0; i < CICLOS_INICILES.Rows.Count; ++i)
                comboBoxINI.Items.Add(CICLOS_INICILES.Rows[i]["descripcion"].ToString());

            // Selecting index 0, the newest cycle, raises SelectedIndexChanged, which fills the
            // final-cycle list. With no cycles, both lists stay empty.
            if (comboBoxINI.Items.Count > 0) comboBoxINI.SelectedIndex = 0;
        }

        private void buttonMostrar_Click(object sender, EventArgs e)
        {
            // The report work runs on the UI thread in the timer tick. Returning here first lets
            // the disabled panel and the wait image paint before that work starts, and the
            // disabled panel takes the Mostrar button out of use until the tick re-enables it.
            panelControles.Enabled = false;
            pictureBoxESPERA.Visible = true;
            timerInicia.Start();
        }

        private void timerInicia_Tick(object sender, EventArgs e)
        {
            // Stopping the timer at once makes each click produce a single run.
            timerInicia.Stop();

            // The map is read once and then reused; an empty result is queried again on the next
            // run.
            if (CARRERAS_ASIGNADAS.Rows.Count == 0)
            {
                string clave_ciclo_escolar_actual = "", periodo_actual = "";
                // The current cycle and period come from the server clock through
                // obtenCicloPeriodoActual.
                obtenCicloPeriodoActual(ref clave_ciclo_escolar_actual, ref periodo_actual);
                // The first part gives each professor's assigned career short name for the current
                // cycle and period. The second part gives "___" to professors who appear only in
                // other periods; EXCEPT removes anyone with a current row, so no professor gets
                // both kinds of entry.
                string instrucion_sql = " SELECT     dbo.ProfesoresxProgramaxArea.rpe_profesor, dbo.Carreras.nombrecorto AS carrera_asignada " +
                                        " FROM         dbo.ProfesoresxProgramaxArea INNER JOIN " +
                                                           "dbo.Carreras ON dbo.ProfesoresxProgramaxArea.clave_carrera_asignada = dbo.Carreras.clave_carrera " +
                                        " WHERE     (dbo.ProfesoresxProgramaxArea.clave_ciclo_escolar + dbo.ProfesoresxProgramaxArea.periodo = @ciclo_periodo_actual) " +
                                        " UNION " +
                                        " (    SELECT     rpe_profesor, '___' AS carrera_asignada " +
                                        "      FROM         dbo.ProfesoresxProgramaxArea " +
                                        "      WHERE     (clave_ciclo_escolar + periodo <> @ciclo_periodo_actual) " +
                                        "      EXCEPT " +
                                        "      SELECT     rpe_profesor, '___' AS carrera_asignada " +
                                        "      FROM         dbo.ProfesoresxProgramaxArea " +
                                        "      WHERE     (clave_ciclo_escolar + periodo = @ciclo_periodo_actual) " +
                                        " ) ";
                consultaDatos(ref CARRERAS_ASIGNADAS, instrucion_sql, new SqlParameter("@ciclo_periodo_actual", clave_ciclo_escolar_actual + periodo_actual));
            }
            // Reads the period of the chosen initial cycle by indexing CICLOS_INICILES with the
            // combo box selection.
            string periodo_ini = CICLOS_INICILES.Rows[comboBoxINI.SelectedIndex]["periodo"].ToString();
            // Maps the term code to a digit so that cycle key plus digit sorts in term order as a
            // string: AN=0, S1=1, IV=2, S2=3, VE=4. For example, "2019-2020" with S1 compares as
            // "2019-20201". The rpe_profesor query below applies the same mapping.
            periodo_ini = periodo_ini == "S1" ? "1" : periodo_ini == "IV" ? "2" : periodo_ini == "S2" ? "3" : periodo_ini == "VE" ? "4" : "0";
            // Applies the same digit mapping to the final bound, read from CICLOS_FINALES.
            string periodo_fin = CICLOS_FINALES.Rows[comboBoxFIN.SelectedIndex]["periodo"].ToString();
            periodo_fin = periodo_fin == "S1" ? "1" : periodo_fin == "IV" ? "2" : periodo_fin == "S2" ? "3" : periodo_fin == "VE" ? "4" : "0";

            impresion_MateriasPredominantesImparteProfesorTableAdapter.Limpiar();

            // Finds professors with at least one schedule row whose cycle key plus mapped term
            // digit lies between the two bounds, inclusive; GROUP BY leaves one row per professor.
            // For example, bounds "2018-20191" and "2019-20203" run from S1 of 2018-2019 to S2 of
            // 2019-2020.
            string consulta = " SELECT      rpe_profesor " +
                              " FROM        dbo.ProfesoresMateriasHorario " +
                              " WHERE       (clave_ciclo_escolar + REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(periodo, 'AN', '0'), 'S1', '1'), " +
                                                                                                               "'IV', '2'), 'S2', '3'), 'VE', '4') >= @ciclo_inicial AND " +
                              "              clave_ciclo_escolar + REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(periodo, 'AN', '0'), 'S1', '1'), " +
                                                                                                               "'IV', '2'), 'S2', '3'), 'VE', '4') <= @ciclo_final) " +
                              "  GROUP BY    rpe_profesor ";
            DataTable rpes = new DataTable();
            string rpes_profesor = "";
            consultaDatos(ref rpes, consulta,
                          new SqlParameter("@ciclo_inicial", CICLOS_INICILES.Rows[comboBoxINI.SelectedIndex]["clave_ciclo_escolar"].ToString() + periodo_ini),
                          new SqlParameter("@ciclo_final", CICLOS_FINALES.Rows[comboBoxFIN.SelectedIndex]["clave_ciclo_escolar"].ToString() + periodo_fin));
            // One parameter per professor key, so the IN list is built from parameter names and no
            // values are concatenated into the SQL. With no professor in the range the list is NULL,
            // which matches no row.
            List<SqlParameter> parametros_rpes = new List<SqlParameter>();
            for (int i = 0; i < rpes.Rows.Count; ++i)
            {
                rpes_profesor += "@rpe" + i.ToString() + ", ";
                parametros_rpes.Add(new SqlParameter("@rpe" + i.ToString(), rpes.Rows[i]["rpe_profesor"]));
            }
            // Drops the trailing ", ", so three professors give "@rpe0, @rpe1, @rpe2".
            rpes_profesor = rpes_profesor.Length > 0 ? rpes_profesor.TrimEnd(' ', ',') : "NULL";

            // Reads the details of the professors found above, ordered by both surnames and then
            // name, which sets the order of professors in the report. A missing entry or leaving
            // date becomes the server's current date, and style 103 formats both as dd/mm/yyyy for
            // calculaTiempoLaborado. The LEFT JOIN keeps professors with no
            // ProfesoresDatosFacultad row, while the inner joins drop any professor without a
            // matching grade or Facultad row.
            consulta = " SELECT    TOP (100) PERCENT dbo.Profesores.fotografia, dbo.Profesores.rpe_profesor, dbo.Profesores.apellido_paterno, dbo.Profesores.apellido_materno, " +
                                    "       dbo.Profesores.nombre AS nombre_profesor, CONVERT(VARCHAR,ISNULL(dbo.ProfesoresDatosFacultad.fecha_ingreso, GETDATE()),103) AS fecha_ingreso, CONVERT(VARCHAR,ISNULL(dbo.ProfesoresDatosFacultad.fecha_retiro, GETDATE()),103) AS fecha_retiro, " +
                                    "       dbo.Grados.nombre AS grado_academico, dbo.Profesores.horas_periodo1, dbo.Profesores.horas_periodo2 " +
                                    " FROM      dbo.Profesores INNER JOIN " +
                                    "       dbo.Grados ON dbo.Profesores.clave_grado = dbo.Grados.clave_grado INNER JOIN " +
                                    "       dbo.Facultad ON dbo.Profesores.clave_entidad = dbo.Facultad.id_dependencia AND " +
                                    "       dbo.Profesores.clave_subentidad = dbo.Facultad.id_dependencia LEFT OUTER JOIN " +
                                    "       dbo.ProfesoresDatosFacultad ON dbo.Profesores.rpe_profesor = dbo.ProfesoresDatosFacultad.rpe_profesor " +
                                    " WHERE     (dbo.Profesores.rpe_profesor IN (" + rpes_profesor + ")) " +
                                    " ORDER BY  dbo.Profesores.apellido_paterno, dbo.Profesores.apellido_materno, nombre_profesor ";
            DataTable profesores = new DataTable();
            consultaDatos(ref profesores, consulta, parametros_rpes.ToArray());
            // The print row id keeps counting across professors, so every row inserted in this run
            // gets its own number, starting at 1.
            long id = 1;
            for (int i = 0; i < profesores.Rows.Count; ++i)
            {
                // Counts the history rows of each subject for this professor, most taught first;
                // calculaResumenAreas depends on that order. The query has no cycle filter, so the
                // counts cover every history row for the professor, not only the chosen range.
                consulta = " SELECT     TOP (100) PERCENT clave_materia, clave_habitat, nombre_materia, carrera, clave_plan_estudios, COUNT(*) AS total_veces_impartida, clave_area, nombre_area " +
                           " FROM         dbo.HistorialMateriasLICxSEM_Profesores " +
                           " GROUP BY rpe_profesor, clave_materia, clave_habitat, carrera, nombre_materia, clave_plan_estudios, clave_area, nombre_area " +
                           " HAVING      (rpe_profesor = @rpe_profesor) " +
                           " ORDER BY total_veces_impartida DESC, nombre_materia, clave_plan_estudios DESC ";
                DataTable materias = new DataTable();
                consultaDatos(ref materias, consulta, new SqlParameter("@rpe_profesor", profesores.Rows[i]["rpe_profesor"]));
                // A professor with no history rows gets no print rows at all.
                if (materias.Rows.Count > 0)
                {
                    // The value -1 is the starting value calculaResumenAreas requires.
                    int n_materias_resumen_areas = -1;
                    string area_predominante = "", porcentaje_area_predominante = "", participacion_otras_areas = "", porcentaje_participacion_otras_areas = "";
                    calculaResumenAreas(materias, ref n_materias_resumen_areas, ref area_predominante, ref porcentaje_area_predominante, ref participacion_otras_areas, ref porcentaje_participacion_otras_areas);
                    // The career lookup filters the cached map with a DataTable expression built
                    // from the numeric key. No match yields an empty array, and
                    // insertaTablaImpresion then falls back to "___".
                    insertaTablaImpresion(profesores.Rows[i], CARRERAS_ASIGNADAS.Select("rpe_profesor = " + profesores.Rows[i]["rpe_profesor"].ToString()), materias, n_materias_resumen_areas, ref id, area_predominante, porcentaje_area_predominante, participacion_otras_areas, porcentaje_participacion_otras_areas);
                }
            }
            // The report reads from the dataset, so the print table is loaded back after all
            // inserts and before the viewer is refreshed.
            impresion_MateriasPredominantesImparteProfesorTableAdapter.Fill(this.escolarDataSet.Impresion_MateriasPredominantesImparteProfesor);
            reportViewerMateriasPredominantesImparteProfesor.RefreshReport();
            reportViewerMateriasPredominantesImparteProfesor.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            reportViewerMateriasPredominantesImparteProfesor.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.FullPage;

            // Restores the controls that buttonMostrar_Click hid or disabled.
            pictureBoxESPERA.Visible = false;
            panelControles.Enabled = true;
        }

        /// <summary>
        /// Splits a professor's subjects into the "most taught" list and sums the times taught per
        /// subject area. Expects rows sorted by total_veces_impartida descending, as the subject query in
        /// timerInicia_Tick returns them. n_materias must come in as -1, which marks "cutoff not found
        /// yet".
        /// </summary>
        private void calculaResumenAreas(DataTable materias, ref int n_materias, ref string area_predominante, ref string porcentaje_area_predominante, ref string participacion_otras_areas, ref string porcentaje_participacion_otras_areas)
        {
            // Each entry is a fixed-width string: a three-digit count, a three-character area key,
            // then the area name, for example "012007" followed by the name. Sorting these strings
            // orders the areas by count, with ties broken by area key.
            ArrayList lresumen = new ArrayList();
            // total_de_materias holds the cutoff taken from the top count, and
            // total_de_materias_porcentaje holds the sum of all counts, which is the base for the
            // percentages.
            decimal total_de_materias = 0, total_de_materias_porcentaje = 0;
            for (int i = 0; i < materias.Rows.Count; ++i)
            {
                int total_veces_impartida = System.Convert.ToInt32(materias.Rows[i]["total_veces_impartida"].ToString());
                if (i == 0)
                {
                    // The cutoff is 30% of the top count, rounded up only when the fraction
                    // exceeds .5. A top count of 10 gives 3; 7 gives 2.1, so 2; 5 gives 1.5, which
                    // stays 1; 9 gives 2.7, so 3.
                    total_de_materias = total_veces_impartida * .3M;
                    total_de_materias = total_de_materias - (int)total_de_materias > .5M ? (int)(total_de_materias + 1) : (int)total_de_materias;
                }
                // The first row below the cutoff sets n_materias, and because rows are sorted
                // descending, every later row is below it too. The top row never is, since the
                // cutoff never exceeds the top count, so n_materias ends at 1 or more. For
                // example, counts 10, 6, 3, 2 with a cutoff of 3 give n_materias = 3.
                if (n_materias == -1 && total_veces_impartida < total_de_materias)
                    n_materias = i;
                // Every row counts toward the area totals, including rows past the cutoff.
                total_de_materias_porcentaje += total_veces_impartida;
                actualizaListaResumen(materias.Rows[i]["clave_area"].ToString().PadLeft(3, '0'), materias.Rows[i]["nombre_area"].ToString(), total_veces_impartida, ref lresumen);
            }
            // When no row falls below the cutoff, every subject is listed.
            if (n_materias == -1) n_materias = materias.Rows.Count;
            lresumen.Sort();

            decimal porcentaje_participacion_areas = 0;
            decimal porcentaje_participacion_area_predominante = 0;
            // Walks from the largest area down; after the ascending sort, the last entry is the
            // predominant area.
            for (int i = lresumen.Count - 1; i >= 0; --i)
            {
                decimal participacion = System.Convert.ToInt32(lresumen[i].ToString().Substring(0, 3));
                // Math.Round on a decimal rounds halves to even, and an area that rounds to 0 is
                // shown as 1%.
                decimal participacion_porcentaje = Math.Round((participacion / total_de_materias_porcentaje) * 100, 0);
                if (participacion_porcentaje == 0) participacion_porcentaje = 1;
                porcentaje_participacion_areas += participacion_porcentaje;
                if (i == lresumen.Count - 1) // Área predominante
                {
                    area_predominante = lresumen[i].ToString().Substring(6);
                    porcentaje_participacion_area_predominante = participacion_porcentaje;
                }
                else
                {
                    participacion_otras_areas += lresumen[i].ToString().Substring(6) + "\r\n";
                    porcentaje_participacion_otras_areas += participacion_porcentaje.ToString() + "\r\n";
                }
            }
            // The predominant area takes up the rounding gap, so the shown figures add up to 100.
            // For example, counts 5, 3 and 3 out of 11 round to 45, 27 and 27, which sum to 99, so
            // the predominant area shows 46.
            porcentaje_area_predominante = (porcentaje_participacion_area_predominante + (100 - porcentaje_participacion_areas)).ToString();
            lresumen.Clear(); lresumen = null;
            // Removes the separator after the last other area; a professor with a single area ends
            // with empty strings here.
            participacion_otras_areas = participacion_otras_areas.TrimEnd("\r\n".ToCharArray());
            porcentaje_participacion_otras_areas = porcentaje_participacion_otras_areas.TrimEnd("\r\n".ToCharArray());
        }

        /// <summary>
        /// Merges one subject's count into the entry for its area, matching on characters 3 to 5 of
        /// each entry. A new area is appended with the name from this row, and an existing entry
        /// keeps its first name. For example, an entry with count "004" and key "007", plus 3,
        /// becomes "007007" followed by the same name.
        /// </summary>
        private void actualizaListaResumen(string clave_area, string nombre_area, int total_veces_impartida, ref ArrayList lresumen)
        {
            bool encontrada = false;
            for (int i = 0; i < lresumen.Count; ++i)
            {
                if (lresumen[i].ToString().Substring(3, 3) == clave_area)
                {
                    encontrada = true;
                    // Reads the three-digit count prefix.
                    int veces_impartidas = System.Convert.ToInt32(lresumen[i].ToString().Substring(0, 3));
                    veces_impartidas += total_veces_impartida;
                    lresumen[i] = veces_impartidas.ToString().PadLeft(3, '0') + clave_area + lresumen[i].ToString().Substring(6);

                    break;
                }
            }
            if (!encontrada) lresumen.Add(total_veces_impartida.ToString().PadLeft(3, '0') + clave_area + nombre_area);
        }

        /// <summary>
        /// Returns whole years and months from fecha_ingreso to fecha_retiro. The inputs are the
        /// dd/mm/yyyy strings produced by CONVERT style 103 in the professor query, read day-first
        /// whatever the machine's culture.
        /// </summary>
        private string calculaTiempoLaborado(string fecha_ingreso, string fecha_retiro)
        {
            DateTime dI = DateTime.ParseExact(fecha_ingreso, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            DateTime dF = DateTime.ParseExact(fecha_retiro, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Builds the anniversary of the entry date in the leaving year; an entry on 29
            // February falls back to the 28th when that year is not a leap year.
            int dia_cumple = Math.Min(dI.Day, DateTime.DaysInMonth(dF.Year, dI.Month));
            DateTime cumple = new DateTime(dF.Year, dI.Month, dia_cumple);
            int resultado = dF.Year - dI.Year;
            // Takes off one year when the leaving date comes before that anniversary.
            resultado = dF < cumple ? resultado - 1 : resultado;
            // Takes off one month when the leaving day of month is earlier than the entry day.
            int meses = dF.Day < cumple.Day ? 1 : 0;
            // For example, entry on day 15 of month 3 and leaving on day 10 of month 1 ten years
            // later gives 9 years. The anniversary is after the leaving date, so the months are 12
            // - (3 - 1) - 1 = 9, and the result is "9 años, 9 meses".
            meses = cumple > dF ? 12 - (cumple.Month - dF.Month) - meses : dF.Month - cumple.Month - meses;
            return resultado.ToString() + " años, " + meses.ToString() + " meses";
        }

        /// <summary>
        /// Writes one print row for each of the first n_materias rows of materias. Professor
        /// details, photo and time worked go only on the first row, and the area summary only on
        /// the last; a single row carries both, and middle rows carry only the professor key and
        /// the subject fields. id advances once per row and goes back to the caller.
        /// </summary>
        private void insertaTablaImpresion(DataRow profesor, DataRow[] carrera_asignada, DataTable materias, int n_materias, ref long id, string area_predominante, string porcentaje_area_predominante, string participacion_otras_areas, string porcentaje_participacion_otras_areas)
        {
            string carrera_ad;
            // Uses the first career match, or "___" when the professor is not in the cached map.
            if (carrera_asignada.Length > 0)
                carrera_ad = carrera_asignada[0]["carrera_asignada"].ToString();
            else carrera_ad = "___";

            for (int i = 0; i < n_materias; ++i)
            {
                // In the single-row case, the first row is also the last.
                if (i == 0 && i == n_materias - 1)
                    impresion_MateriasPredominantesImparteProfesorTableAdapter.Insertar(id, (profesor["fotografia"] == DBNull.Value) ? null : (byte[])profesor["fotografia"], System.Convert.ToInt32(profesor["rpe_profesor"].ToString()), profesor["apellido_paterno"].ToString(), profesor["apellido_materno"].ToString(), profesor["nombre_profesor"].ToString(), profesor["fecha_ingreso"].ToString(), calculaTiempoLaborado(profesor["fecha_ingreso"].ToString(), profesor["fecha_retiro"].ToString()), profesor["grado_academico"].ToString(), carrera_ad, profesor["horas_periodo1"].ToString(), profesor["horas_periodo2"].ToString(), System.Convert.ToInt32(materias.Rows[i]["clave_materia"].ToString()), materias.Rows[i]["clave_habitat"].ToString(), materias.Rows[i]["nombre_materia"].ToString(), materias.Rows[i]["carrera"].ToString(), materias.Rows[i]["clave_plan_estudios"].ToString(), materias.Rows[i]["total_veces_impartida"].ToString(), area_predominante, porcentaje_area_predominante, participacion_otras_areas, porcentaje_participacion_otras_areas);
                else if (i == 0)
                    impresion_MateriasPredominantesImparteProfesorTableAdapter.Insertar(id, (profesor["fotografia"] == DBNull.Value) ? null : (byte[])profesor["fotografia"], System.Convert.ToInt32(profesor["rpe_profesor"].ToString()), profesor["apellido_paterno"].ToString(), profesor["apellido_materno"].ToString(), profesor["nombre_profesor"].ToString(), profesor["fecha_ingreso"].ToString(), calculaTiempoLaborado(profesor["fecha_ingreso"].ToString(), profesor["fecha_retiro"].ToString()), profesor["grado_academico"].ToString(), carrera_ad, profesor["horas_periodo1"].ToString(), profesor["horas_periodo2"].ToString(), System.Convert.ToInt32(materias.Rows[i]["clave_materia"].ToString()), materias.Rows[i]["clave_habitat"].ToString(), materias.Rows[i]["nombre_materia"].ToString(), materias.Rows[i]["carrera"].ToString(), materias.Rows[i]["clave_plan_estudios"].ToString(), materias.Rows[i]["total_veces_impartida"].ToString(), "", "", "", "");
                else if (i == n_materias - 1)
                    impresion_MateriasPredominantesImparteProfesorTableAdapter.Insertar(id, null, System.Convert.ToInt32(profesor["rpe_profesor"].ToString()), "", "", "", "", "", "", "", "", "", System.Convert.ToInt32(materias.Rows[i]["clave_materia"].ToString()), materias.Rows[i]["clave_habitat"].ToString(), materias.Rows[i]["nombre_materia"].ToString(), materias.Rows[i]["carrera"].ToString(), materias.Rows[i]["clave_plan_estudios"].ToString(), materias.Rows[i]["total_veces_impartida"].ToString(), area_predominante, porcentaje_area_predominante, participacion_otras_areas, porcentaje_participacion_otras_areas);
                else
                    impresion_MateriasPredominantesImparteProfesorTableAdapter.Insertar(id, null, System.Convert.ToInt32(profesor["rpe_profesor"].ToString()), "", "", "", "", "", "", "", "", "", System.Convert.ToInt32(materias.Rows[i]["clave_materia"].ToString()), materias.Rows[i]["clave_habitat"].ToString(), materias.Rows[i]["nombre_materia"].ToString(), materias.Rows[i]["carrera"].ToString(), materias.Rows[i]["clave_plan_estudios"].ToString(), materias.Rows[i]["total_veces_impartida"].ToString(), "", "", "", "");

                ++id;
            }
        }

        private void cambiarCadenasDeConexion()
        {
            // Points the typed table adapter at the same database as the direct queries.
            impresion_MateriasPredominantesImparteProfesorTableAdapter.Connection.ConnectionString = CADENA_CONEXION;
        }
        private void obtenCicloPeriodoActual(ref string clave_ciclo_escolar_actual, ref string periodo_actual)
        {
            DataTable resultado=new DataTable();
            // Reads the month and years from the server clock, not from the local machine.
            consultaDatos(ref resultado, "SELECT DATEPART(MONTH,GETDATE()) AS mes, DATEPART(YEAR,GETDATE()) - 1 AS ano_ant, DATEPART(YEAR,GETDATE()) AS ano_act, DATEPART(YEAR,GETDATE()) + 1 AS ano_sig");
            // The month is padded to two digits so the string comparison with "08" follows numeric
            // order: August to December gives S1, and January to July gives S2.
            periodo_actual = string.Compare(resultado.Rows[0]["mes"].ToString().PadLeft(2, '0'), "08") >= 0 ? "S1" : "S2";
            // S1 belongs to the cycle starting this year and S2 to the cycle that started last
            // year. In March of year Y the key is "(Y-1)-Y" with S2; in October it is "Y-(Y+1)"
            // with S1.
            clave_ciclo_escolar_actual = periodo_actual == "S1" ? resultado.Rows[0]["ano_act"].ToString() + "-" + resultado.Rows[0]["ano_sig"].ToString() : resultado.Rows[0]["ano_ant"].ToString() + "-" + resultado.Rows[0]["ano_act"].ToString();
        }
        /// <summary>
        /// SqlDataAdapter.Fill adds rows to whatever the table already holds. Callers that reuse a
        /// table clear it first, as comboBoxINI_SelectedIndexChanged does.
        /// </summary>
        private void consultaDatos(ref DataTable consulta, string txt_consulta, params SqlParameter[] parametros)
        {
            // The adapter gets a connection string rather than an open connection, so it opens and
            // closes the connection itself around Fill. Calls without parameters pass an empty
            // array, not null.
            SqlDataAdapter ad_consulta = new SqlDataAdapter(txt_consulta, CADENA_CONEXION);
            if (parametros != null) ad_consulta.SelectCommand.Parameters.AddRange(parametros);
            ad_consulta.Fill(consulta);
        }

        private void comboBoxINI_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors the chosen label into the read-only text box.
            textBoxINI.Text = comboBoxINI.Text;

            // The keys are read before the final list is cleared, so the previous final choice can
            // be found again in the new list. With no final selection yet, the key is "~", which
            // equals no cycle key, so the default below applies.
            string seleccionCPInicial = CICLOS_INICILES.Rows[comboBoxINI.SelectedIndex]["clave_ciclo_escolar"].ToString() + CICLOS_INICILES.Rows[comboBoxINI.SelectedIndex]["periodo"].ToString();
            string seleccionCPFinal = comboBoxFIN.SelectedIndex >= 0 ? CICLOS_FINALES.Rows[comboBoxFIN.SelectedIndex]["clave_ciclo_escolar"].ToString() + CICLOS_FINALES.Rows[comboBoxFIN.SelectedIndex]["periodo"].ToString() : "~";
            comboBoxFIN.Items.Clear();

            // Builds the same cycle list as cargaPeriodos, limited to cycles whose key and period
            // compare at or after the chosen initial one, so the final bound cannot come before
            // the initial one.
            string instrucion_sql = " SELECT     TOP (100) PERCENT clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + SUBSTRING(clave_ciclo_escolar, 6, 4)) AS descripcion " +
                                    " FROM         dbo.ProfesoresMateriasHorario " +
                                    " GROUP BY clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + SUBSTRING(clave_ciclo_escolar, 6, 4)), clave_ciclo_escolar + periodo " +
                                    " HAVING      (periodo = 'S1') AND (clave_ciclo_escolar + periodo >= @seleccion_inicial) OR " +
                                                                       "(periodo = 'S2') AND (clave_ciclo_escolar + periodo >= @seleccion_inicial) " +
                                    " UNION " +
                                    " SELECT     TOP (100) PERCENT clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + SUBSTRING(clave_ciclo_escolar, 6, 4)) AS descripcion " +
                                    " FROM         dbo.ProfesoresActividades " +
                                    " GROUP BY clave_ciclo_escolar, periodo, REPLACE(REPLACE(periodo, 'S1', 'AGO-DIC ' + SUBSTRING(clave_ciclo_escolar, 1, 4)), 'S2', 'ENE-JUN ' + SUBSTRING(clave_ciclo_escolar, 6, 4)), clave_ciclo_escolar + periodo " +
                                    " HAVING      (periodo = 'S1') AND (clave_ciclo_escolar + periodo >= @seleccion_inicial) OR " +
                                                                       "(periodo = 'S2') AND (clave_ciclo_escolar + periodo >= @seleccion_inicial) " +
                                    " ORDER BY clave_ciclo_escolar DESC, periodo DESC ";
            // Fill appends rows, so the old rows are removed first to keep the index pairing with
            // the freshly cleared combo box.
            CICLOS_FINALES.Rows.Clear();
            consultaDatos(ref CICLOS_FINALES, instrucion_sql, new SqlParameter("@seleccion_inicial", seleccionCPInicial));

            if (CICLOS_FINALES.Rows.Count > 0)
            {
                // The default is the last row, the oldest cycle in the list, which is the chosen
                // initial cycle itself because it passes the same filter.
                int seleccionadoAnterior = CICLOS_FINALES.Rows.Count - 1;
                for (int i = 0; i < CICLOS_FINALES.Rows.Count; ++i)
                {
                    if (seleccionCPFinal == CICLOS_FINALES.Rows[i]["clave_ciclo_escolar"].ToString() + CICLOS_FINALES.Rows[i]["periodo"].ToString())
                        seleccionadoAnterior = i;
                    comboBoxFIN.Items.Add(CICLOS_FINALES.Rows[i]["descripcion"].ToString());
                }
                // Setting the index raises comboBoxFIN_SelectedIndexChanged, which updates
                // textBoxFIN.
                if (comboBoxFIN.Items.Count > 0) comboBoxFIN.SelectedIndex = seleccionadoAnterior;
            }
        }

        private void comboBoxFIN_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxFIN.Text = comboBoxFIN.Text;
        }

        private void buttonMostrar_Enter(object sender, EventArgs e)
        {
            // Moves focus off the button as soon as it receives it, so the button never keeps
            // keyboard focus.
            labelTITULO.Focus();
        }
    }
}
