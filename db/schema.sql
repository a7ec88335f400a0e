-- The tables and columns that the receipt window reads from the company database.
drop table if exists glaccts, glmast, gltran, gltranlink;
create table glaccts (brancode integer, acctcode varchar(20), acctdesc varchar(100));
create table glmast (brancode integer, vochtype varchar(10), vochno varchar(20), corrcode varchar(20),
  cheqno varchar(20), cheqdate date, cheqdrwn varchar(100));
create table gltran (brancode integer, vochtype varchar(10), vochno varchar(20), vochdate date, tranno integer,
  acctcode varchar(20), refno varchar(20), refdate date, remarks varchar(200), amount numeric(15,2),
  drcrtype varchar(2), drcrsign integer, dramount numeric(15,2), cramount numeric(15,2), iscancel integer);
create table gltranlink (vochtype varchar(10), vochno varchar(20), refno varchar(20), dracctcode varchar(20),
  cracctcode varchar(20), dramount numeric(15,2), cramount numeric(15,2), iscancel integer);
-- SQL Server's isnull(value, default), which the window's queries use.
create or replace function isnull(anycompatible, anycompatible) returns anycompatible as 'select coalesce($1, $2)' language sql;
