-- The escolar database as far as this screen uses it: the school's tables that it reads and the
-- table that its report is printed from. T-SQL; stubs/SqlServer applies it to PostgreSQL.
CREATE TABLE dbo.ProfesoresMateriasHorario (rpe_profesor int NOT NULL, clave_ciclo_escolar varchar(9) NOT NULL, periodo varchar(2) NOT NULL);
CREATE TABLE dbo.ProfesoresActividades (clave_ciclo_escolar varchar(9) NOT NULL, periodo varchar(2) NOT NULL);
CREATE TABLE dbo.ProfesoresxProgramaxArea (rpe_profesor int NOT NULL, clave_ciclo_escolar varchar(9) NOT NULL, periodo varchar(2) NOT NULL, clave_carrera_asignada int NOT NULL);
CREATE TABLE dbo.Carreras (clave_carrera int PRIMARY KEY, nombrecorto nvarchar(30) NOT NULL);
CREATE TABLE dbo.Grados (clave_grado int PRIMARY KEY, nombre nvarchar(50) NOT NULL);
CREATE TABLE dbo.Facultad (id_dependencia int PRIMARY KEY);
CREATE TABLE dbo.Profesores (rpe_profesor int PRIMARY KEY, fotografia varbinary(max) NULL, apellido_paterno nvarchar(50) NOT NULL, apellido_materno nvarchar(50) NOT NULL,
                             nombre nvarchar(50) NOT NULL, clave_grado int NOT NULL, clave_entidad int NOT NULL, clave_subentidad int NOT NULL, horas_periodo1 int NOT NULL, horas_periodo2 int NOT NULL);
CREATE TABLE dbo.ProfesoresDatosFacultad (rpe_profesor int PRIMARY KEY, fecha_ingreso datetime NULL, fecha_retiro datetime NULL);
-- One row each time a professor taught a subject.
CREATE TABLE dbo.HistorialMateriasLICxSEM_Profesores (rpe_profesor int NOT NULL, clave_materia int NOT NULL, clave_habitat nvarchar(20) NOT NULL, nombre_materia nvarchar(100) NOT NULL,
                                                      carrera nvarchar(30) NOT NULL, clave_plan_estudios nvarchar(20) NOT NULL, clave_area int NOT NULL, nombre_area nvarchar(100) NOT NULL);
CREATE TABLE dbo.Impresion_MateriasPredominantesImparteProfesor (id bigint PRIMARY KEY, fotografia varbinary(max) NULL, rpe_profesor int NOT NULL, apellido_paterno nvarchar(50),
                                                                 apellido_materno nvarchar(50), nombre_profesor nvarchar(50), fecha_ingreso nvarchar(10), tiempo_laborado nvarchar(30),
                                                                 grado_academico nvarchar(50), carrera_asignada nvarchar(30), horas_periodo1 nvarchar(10), horas_periodo2 nvarchar(10),
                                                                 clave_materia int NOT NULL, clave_habitat nvarchar(20), nombre_materia nvarchar(100), carrera nvarchar(30),
                                                                 clave_plan_estudios nvarchar(20), total_veces_impartida nvarchar(10), area_predominante nvarchar(100),
                                                                 porcentaje_area_predominante nvarchar(10), participacion_otras_areas nvarchar(max), porcentaje_participacion_otras_areas nvarchar(max));
