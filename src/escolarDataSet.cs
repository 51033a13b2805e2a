/*
 * Reads and rewrites one database table for the report through SqlClient. Fill loads the table's
 * rows, in id order, into the data set's table, Limpiar deletes all of them and Insertar adds one
 * row per call. The adapter's Connection starts with no connection string, so the caller must set
 * one before any call. Limpiar and Insertar open and close that connection around each command.
 * Fill leaves that to SqlDataAdapter, which opens a closed connection and closes it again.
 */
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace MateriasMasImpartidasxProfesor
{
    /// <summary>
    /// The report's data set: one table, filled by the table adapter below from
    /// dbo.Impresion_MateriasPredominantesImparteProfesor, whose columns it takes.
    /// </summary>
    public class escolarDataSet : DataSet
    {
        public escolarDataSet()
        {
            DataSetName = "escolarDataSet";
            Impresion_MateriasPredominantesImparteProfesor = Tables.Add("Impresion_MateriasPredominantesImparteProfesor");
        }

        public DataTable Impresion_MateriasPredominantesImparteProfesor { get; private set; }
    }
}

namespace MateriasMasImpartidasxProfesor.escolarDataSetTableAdapters
{
    public class Impresion_MateriasPredominantesImparteProfesorTableAdapter : Component
    {
        private const string TABLA = "dbo.Impresion_MateriasPredominantesImparteProfesor";
        // In the order of Insertar's arguments.
        private static readonly string[] COLUMNAS = { "id", "fotografia", "rpe_profesor", "apellido_paterno", "apellido_materno", "nombre_profesor", "fecha_ingreso",
                                                      "tiempo_laborado", "grado_academico", "carrera_asignada", "horas_periodo1", "horas_periodo2", "clave_materia",
                                                      "clave_habitat", "nombre_materia", "carrera", "clave_plan_estudios", "total_veces_impartida", "area_predominante",
                                                      "porcentaje_area_predominante", "participacion_otras_areas", "porcentaje_participacion_otras_areas" };

        public SqlConnection Connection { get; } = new SqlConnection();

        /// <summary>
        /// Defaults to false, and then Fill appends to the rows already in the table; the table has
        /// no primary key, so filling twice lists every row twice.
        /// </summary>
        public bool ClearBeforeFill { get; set; }

        public int Fill(DataTable dataTable)
        {
            if (ClearBeforeFill) dataTable.Clear();
            // Returns the number of rows added; the SELECT lists COLUMNAS, so the filled table's
            // columns come in that order.
            return new SqlDataAdapter("SELECT " + string.Join(", ", COLUMNAS) + " FROM " + TABLA + " ORDER BY id", Connection).Fill(dataTable);
        }

        public int Limpiar()
        {
            return ejecuta(new SqlCommand("DELETE FROM " + TABLA, Connection));
        }

        public int Insertar(long id, byte[] fotografia, int rpe_profesor, string apellido_paterno, string apellido_materno, string nombre_profesor, string fecha_ingreso,
                            string tiempo_laborado, string grado_academico, string carrera_asignada, string horas_periodo1, string horas_periodo2, int clave_materia,
                            string clave_habitat, string nombre_materia, string carrera, string clave_plan_estudios, string total_veces_impartida, string area_predominante,
                            string porcentaje_area_predominante, string participacion_otras_areas, string porcentaje_participacion_otras_areas)
        {
            // Values are paired with COLUMNAS by index, so a new column must take the same place
            // in both lists and in the signature.
            object[] valores = { id, fotografia, rpe_profesor, apellido_paterno, apellido_materno, nombre_profesor, fecha_ingreso,
                                 tiempo_laborado, grado_academico, carrera_asignada, horas_periodo1, horas_periodo2, clave_materia,
                                 clave_habitat, nombre_materia, carrera, clave_plan_estudios, total_veces_impartida, area_predominante,
                                 porcentaje_area_predominante, participacion_otras_areas, porcentaje_participacion_otras_areas };
            // Builds, for example, INSERT INTO dbo.Impresion_MateriasPredominantesImparteProfesor
            // (id, fotografia, …) VALUES (@id, @fotografia, …).
            SqlCommand comando = new SqlCommand("INSERT INTO " + TABLA + " (" + string.Join(", ", COLUMNAS) + ") VALUES (@" + string.Join(", @", COLUMNAS) + ")", Connection);
            // A null argument goes as DBNull; AddWithValue takes each parameter's SQL type from
            // its value, and a DBNull parameter with no type set is sent as nvarchar.
            for (int i = 0; i < COLUMNAS.Length; ++i)
                comando.Parameters.AddWithValue("@" + COLUMNAS[i], valores[i] ?? System.DBNull.Value);
            // A missing photo is stored as NULL in the varbinary column.
            comando.Parameters["@fotografia"].SqlDbType = SqlDbType.VarBinary;
            return ejecuta(comando);
        }

        private int ejecuta(SqlCommand comando)
        {
            // Connection must be closed on entry, since Open on an open SqlConnection throws;
            // finally closes it even when the command fails.
            Connection.Open();
            try { return comando.ExecuteNonQuery(); }
            finally { Connection.Close(); }
        }
    }
}
