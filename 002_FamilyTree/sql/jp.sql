-- The server's database jp, as the export page's 下载人员头像 reads and updates it
-- (PagJPXXDCGZ.FontsAndPortraits.xaml.cs GetjiapuuserHeadimg, UpdateSign): only those tables and columns.
-- Load it with: mysql -uroot < sql/jp.sql
CREATE DATABASE IF NOT EXISTS jp DEFAULT CHARACTER SET utf8mb4;
USE jp;

-- Username is a member's SID: <GenealogyID> followed by the member's number.
-- Headimg is the portrait's URL, NULL when the member has none.
CREATE TABLE IF NOT EXISTS jp_user (
    Uid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Username VARCHAR(50) NOT NULL UNIQUE,
    Realname VARCHAR(50),
    Headimg VARCHAR(500)
);

-- Note4 is the local portrait file (./Head/<name>.jpg).
CREATE TABLE IF NOT EXISTS jp_personnel (
    Uid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SID VARCHAR(50) NOT NULL UNIQUE,
    Note4 VARCHAR(500)
);

-- One row a child (SubSID) under its father; SubImg is the child's portrait URL.
CREATE TABLE IF NOT EXISTS jp_relationship (
    Uid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SubSID VARCHAR(50) NOT NULL,
    SubImg VARCHAR(500),
    KEY (SubSID)
);

-- One row a saved branch of a book output; UpdateSign 1 marks the genealogy's data as changed.
CREATE TABLE IF NOT EXISTS jp_jsoninfo (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    GenealogyID VARCHAR(50) NOT NULL,
    UpdateSign INT,
    KEY (GenealogyID)
);
