-- The exam database on PostgreSQL, which stands in for the SQL Server the product was written for.

-- Question library (Question)
CREATE TABLE CustomSubject (index smallserial PRIMARY KEY, Subjectname text, Subject text, Content text, Answer text);
CREATE TABLE Classification (ID uuid PRIMARY KEY, ParentID uuid, Name text, QGroup int, Owner uuid);

-- GTP state (GtpState): one row
CREATE TABLE gtpinfo (Has boolean, SubjectValue text);

-- Exams (ExamClient)
CREATE TABLE Student (StudentNumber text PRIMARY KEY, Name text);
CREATE TABLE ExamSolution (ID uuid PRIMARY KEY, Name text, CheckShare boolean, CheckUSB boolean, CheckSoft boolean, CheckForbid boolean);
CREATE TABLE ExamStudent (SolutionID uuid, StudentNumber text, StartTime timestamp NULL, Submitted boolean, DenyIP text, DenyMac text, DenyHost text);
CREATE TABLE Question (ID uuid PRIMARY KEY, SolutionID uuid NULL, Title text, Content text, TimeLimit int);
