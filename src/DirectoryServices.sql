-- Schema and first rows of DirectoryServices.mdb (an SQLite file, made from this one when missing).
CREATE TABLE CatMast (CategoryCode TEXT PRIMARY KEY, RootLinkText TEXT, Description TEXT, LinkCode TEXT, Active INTEGER, CreatedDate DATETIME);
CREATE TABLE CustMast (CustCode TEXT PRIMARY KEY, Email TEXT, ContactName TEXT, CreatedDate DATETIME);
CREATE TABLE SubCatMast (SubCatCode TEXT PRIMARY KEY, CategoryCode TEXT, CustCode TEXT, LinkText TEXT, LinkDesc TEXT, Keywords TEXT, URL TEXT, ReciprocalLink TEXT,
	CreatedDate DATETIME, Active INTEGER, ExpDate DATETIME, ExpMonth INTEGER, ApprovedDate DATETIME);
CREATE TABLE KeyGenMast (CustCode INTEGER, SubCatCode INTEGER, CategoryCode INTEGER);
CREATE TABLE LogMast (User TEXT, Password TEXT, UType TEXT, UCode INTEGER);
CREATE TABLE AdminMast (Name TEXT, Email TEXT);
CREATE TABLE submaster (KeyName TEXT PRIMARY KEY, KeyValue TEXT);
CREATE TABLE fieldmapping (FieldName TEXT, FieldCaption TEXT, ControlType TEXT);
CREATE TABLE LicRegistration (LicDate DATETIME);
CREATE TABLE licensehistory (LicenseValue TEXT);

-- SubCatCode 1 means "admin adds a link", so link codes start at 2
INSERT INTO KeyGenMast VALUES (1, 2, 1);
INSERT INTO LogMast VALUES ('admin', 'admin', 'admin', 1);
INSERT INTO AdminMast VALUES ('Administrator', 'admin@example.com');
INSERT INTO submaster VALUES ('CrawlURLVal', 'http://127.0.0.1:8080/');
INSERT INTO submaster VALUES ('Title', 'Link Directory');
INSERT INTO submaster VALUES ('Description', 'A directory of links');
INSERT INTO submaster VALUES ('Keywords', 'links, directory');
INSERT INTO submaster VALUES ('Email', 'admin@example.com');
INSERT INTO submaster VALUES ('License', '');
INSERT INTO fieldmapping VALUES ('YourName', 'Your Name', 'Label');
INSERT INTO fieldmapping VALUES ('Email', 'E-mail', 'Label');
INSERT INTO fieldmapping VALUES ('Title', 'Title', 'Label');
INSERT INTO fieldmapping VALUES ('Description', 'Description', 'Label');
INSERT INTO fieldmapping VALUES ('Keywords', 'Keywords', 'Label');
INSERT INTO fieldmapping VALUES ('URL', 'URL', 'Label');
INSERT INTO fieldmapping VALUES ('ReciprocalLink', 'Reciprocal Link', 'Label');
INSERT INTO fieldmapping VALUES ('MaxChar', '(up to 255 characters)', 'Label');
INSERT INTO fieldmapping VALUES ('Category', 'Directory', 'Label');
INSERT INTO fieldmapping VALUES ('ExpiryDate', 'Expires in (months)', 'Label');
INSERT INTO fieldmapping VALUES ('Name', 'Name', 'Label');
INSERT INTO fieldmapping VALUES ('Pwd', 'Password', 'Label');
INSERT INTO fieldmapping VALUES ('CPwd', 'Confirm Password', 'Label');
