-- Settings file TelreTorSettings.cdb: the template TelreTor.Resources.Databases.TelreTorConfig2.7z
-- is built from this script (SQLite, the form the Access stand-in keeps the file in). One row per
-- key that TelreTorConfigManager reads and saves (a key without a row is never saved), holding
-- the value the code falls back to for it. An empty font, colour, colour list or choice value
-- list stands for the built-in one of ConfigConsts.
CREATE TABLE Constants (
	ConstID INT NOT NULL PRIMARY KEY,
	ConstKey VARCHAR(50),
	ConstValue TEXT
);

-- Database information; TelreTorDatabase.IsSupportVersion wants 1001 = 2.0 and 1002 = 1337.
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (1001, 'Version', '2.0');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (1002, 'Build', '1337');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (1003, 'UpdateDate', '2011-03-11 07:00');

-- Timer
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (2001, 'TimerType', '0');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (2002, 'TimeInSecond', '30');

-- Score rule
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (3001, 'DefaultRule', 'Standard');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (3002, 'CorrectValue', '1');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (3003, 'IncorrectValue', '0');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (3004, 'PenaltyValue', '0');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (3005, 'ChoiceValues', '');

-- Bar chart
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (4001, 'BarFont', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (4002, 'BarForeColor', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (4003, 'BarBackColor', '');

-- Pie chart
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (5001, 'PieFont', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (5002, 'PieForeColor', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (5003, 'PieBackColors', '');

-- Network (ConfigConsts.DEFAULT_ROOMSERVER)
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (6001, 'Phase2RoomServerName', 'room-server.example');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (6002, 'UsedLocalRoomServer', 'False');

-- Room password
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (7001, 'Building', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (7002, 'Floor', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (7003, 'RoomNumber', '');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (7004, 'Password', '');

-- Program options
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (8001, 'QuestionTypeSelectionMode', 'Dialog');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (8002, 'ShowAutoMarkChoiceDialog', 'True');
INSERT INTO Constants (ConstID, ConstKey, ConstValue) VALUES (8003, 'AutoMarkBulletToChoice', 'True');
