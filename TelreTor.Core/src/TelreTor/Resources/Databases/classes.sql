-- Room password file classes.mdb: the template TelreTor.Resources.Databases.classes.7z is built
-- from this script (SQLite, the form the Access stand-in keeps the file in), packed under the
-- entry name PasswordManager unpacks ("excel97.xls"). Table pwd is what PasswordManager queries:
-- one row per room, "passwords" holding the room's codes separated by space, '|', ',' or '.'.
-- PasswordManager rebuilds the file from this template at every start, so the rooms listed here
-- are the ones the password dialog offers: a plain sample building for a site to replace.
CREATE TABLE pwd (
	building VARCHAR(50),
	floor VARCHAR(50),
	classnumber VARCHAR(50),
	room VARCHAR(50),
	passwords VARCHAR(255)
);

INSERT INTO pwd VALUES ('A', '1', '101', '101', '101 111');
INSERT INTO pwd VALUES ('A', '1', '102', '102', '102 112');
INSERT INTO pwd VALUES ('A', '2', '201', '201', '201 211');
INSERT INTO pwd VALUES ('A', '2', '202', '202', '202 212');
