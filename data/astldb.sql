-- astldb.db: the timeline database. One statement per line.
-- its version, for the timeline version check (SqlMaintenance.CheckTLVersionAgreementExecTrans)
CREATE TABLE T_MVERSION (EXE_DISTINCTION nvarchar(10) NOT NULL, DB_VERSION nvarchar(10) NOT NULL, PRIMARY KEY (EXE_DISTINCTION, DB_VERSION));
INSERT INTO T_MVERSION (EXE_DISTINCTION, DB_VERSION) VALUES ('300', '170');
