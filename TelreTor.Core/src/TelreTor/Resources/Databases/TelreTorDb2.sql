-- Empty project file (*.mcdb2): the template TelreTor.Resources.Databases.TelreTorDb2.7z is built
-- from this script (SQLite, the form the Access stand-in keeps the file in). Tables and columns
-- are those of the Domains classes' TableName/ColumnName attributes and of TelreTorDatabase's SQL.

-- Settings; CreateNewDatabase copies the rows of the settings file in (CopySettings).
CREATE TABLE Constants (
	ConstID INT NOT NULL PRIMARY KEY,
	ConstKey VARCHAR(50),
	ConstValue TEXT
);

CREATE TABLE Presentation (
	PresentationID INTEGER PRIMARY KEY AUTOINCREMENT,
	PPTFullFileName TEXT,
	PresentationRowID VARCHAR(50),
	SortOrder SMALLINT
);

CREATE TABLE Question (
	QuestionID INTEGER PRIMARY KEY AUTOINCREMENT,
	QuestionRowID VARCHAR(50),
	PresentationRowID VARCHAR(50),
	SlideName VARCHAR(255),
	SortOrder SMALLINT,
	QuestionType SMALLINT,
	QuestionSubType SMALLINT,
	TimerType TINYINT,
	TimeInSecond INT,
	QuestionGroupName VARCHAR(50),
	CurrTimes TINYINT,
	PlayCounter INT,
	SyncStatus TINYINT,
	QuestionTime VARCHAR(255)
);

CREATE TABLE QuestionItem (
	ItemID INTEGER PRIMARY KEY AUTOINCREMENT,
	ItemRowID VARCHAR(50),
	QuestionRowID VARCHAR(50),
	ShapeName VARCHAR(255),
	DisplayText TEXT,
	LineIndex SMALLINT,
	BulletType INT,
	StartNumber INT,
	CurrentNumber INT,
	ItemType TINYINT,
	ChoiceValue DECIMAL(18,4),
	SortOrder SMALLINT
);

CREATE TABLE Register (
	RegisterID INTEGER PRIMARY KEY AUTOINCREMENT,
	RegisterRowID VARCHAR(50),
	ClientID VARCHAR(50),
	GroupName VARCHAR(50),
	Address VARCHAR(50),
	CardID VARCHAR(50),
	Gender TINYINT,
	FullName VARCHAR(255),
	LastUpdated DATETIME,
	Teams VARCHAR(50)
);

CREATE TABLE Answer (
	AnswerID INTEGER PRIMARY KEY AUTOINCREMENT,
	QuestionRowID VARCHAR(50),
	RegisterRowID VARCHAR(50),
	AnswerNo INT,
	AnswerValue DECIMAL(18,4),
	AnswerDateTime VARCHAR(50),
	Difftime VARCHAR(50),
	LastUpdated DATETIME
);

CREATE TABLE OpenedModeOption (
	OpenedModeOptionID INTEGER PRIMARY KEY AUTOINCREMENT,
	QuestionRowID VARCHAR(50),
	ClassInterval DECIMAL(18,4),
	DecimalPlaces TINYINT,
	MinAnswer DECIMAL(18,4),
	MaxAnswer DECIMAL(18,4)
);

CREATE TABLE PiorityModeOption (
	PiorityModeOptionID INTEGER PRIMARY KEY AUTOINCREMENT,
	SlideNameX VARCHAR(255),
	SlideNameY VARCHAR(255),
	QuestionGroupName VARCHAR(50)
);

CREATE TABLE PreRegister (
	ID INT NOT NULL PRIMARY KEY,
	ClientID VARCHAR(50),
	GroupName VARCHAR(50),
	Address VARCHAR(50),
	CardID VARCHAR(50),
	Gender TINYINT,
	FullName VARCHAR(255)
);

CREATE TABLE ShapeBackup (
	ShapeBackupID INTEGER PRIMARY KEY AUTOINCREMENT,
	ShapeBackupRowID VARCHAR(50),
	QuestionRowID VARCHAR(50),
	SlideName VARCHAR(255),
	ShapeName VARCHAR(255),
	ShapeId INT,
	ShapeText TEXT
);

-- Ten teams: the receiver view fills its ten team menu items from the first ten rows, and
-- UpdateName addresses them by TeamID 1 to 10. Bonus is the vote weight (1 = plain vote).
CREATE TABLE Teams (
	TeamID INTEGER PRIMARY KEY AUTOINCREMENT,
	TeamName VARCHAR(50),
	Bonus VARCHAR(50)
);
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (1, 'A', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (2, 'B', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (3, 'C', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (4, 'D', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (5, 'E', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (6, 'F', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (7, 'G', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (8, 'H', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (9, 'I', '1');
INSERT INTO Teams (TeamID, TeamName, Bonus) VALUES (10, 'J', '1');

-- Saved queries read through the RegisterAnswer and QuestionRegisterAnswer domains: every
-- register with its answers (reports list each register once, answered or not, with an empty
-- question ID where it has no answer), and the answers with their question and register.
CREATE VIEW RegisterAnswer AS
SELECT R.RegisterRowID, R.ClientID, R.FullName, R.CardID, R.GroupName, R.Address,
	A.AnswerValue, IFNULL(A.QuestionRowID, '') AS QuestionRowID, A.AnswerNo, A.Difftime, R.Teams
FROM Register R LEFT JOIN Answer A ON R.RegisterRowID = A.RegisterRowID;

CREATE VIEW QuestionRegisterAnswer AS
SELECT Q.SortOrder, Q.QuestionRowID, Q.QuestionID, Q.QuestionType, Q.QuestionSubType, Q.QuestionGroupName,
	R.RegisterRowID, R.ClientID, R.FullName, R.CardID, R.GroupName, R.Address,
	A.AnswerValue, A.AnswerNo
FROM (Answer A INNER JOIN Question Q ON A.QuestionRowID = Q.QuestionRowID)
	INNER JOIN Register R ON A.RegisterRowID = R.RegisterRowID;
