-- Room password file classes.mdb: the template TelreTor.Resources.Databases.classes.7z is built
-- from this script (SQLite, the form the Access stand-in keeps the file in), packed under the
-- entry name PasswordManager unpacks ("excel97.xls"). Table pwd is what PasswordManager queries:
-- one row per room, "passwords" holding the room's codes separated by space, '|', ',' or '.'.
-- It ships empty: the room list belongs to the site.
CREATE TABLE pwd (
	building VARCHAR(50),
	floor VARCHAR(50),
	classnumber VARCHAR(50),
	room VARCHAR(50),
	passwords VARCHAR(255)
);
