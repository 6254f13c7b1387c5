-- asuserdb.db: the user database. One statement per line.
-- the users; AsdbCheck compares them with T_MUSER2 of asdb.db
CREATE TABLE T_MUSER2 (USER_SEQ int NOT NULL, USER_ID nvarchar(128) NOT NULL, PASSWORD nvarchar(150) NOT NULL DEFAULT '', OPERATE_LEVEL int NOT NULL DEFAULT 1, ADMIN_FLG int NOT NULL DEFAULT 0, INS_DATETIME datetime NOT NULL DEFAULT(datetime('now', 'localtime')), UPD_DATETIME datetime NOT NULL DEFAULT(datetime('now', 'localtime')), PC_INFO nvarchar(255) NOT NULL DEFAULT '', PRIMARY KEY (USER_SEQ));
