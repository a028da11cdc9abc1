-- Stand-in for Millewin's database: only the tables and columns that the program's stand-ins read and write.
DROP TABLE IF EXISTS allegati, cart_accert, cart_certif, cart_descriz, cart_concessioni_pip, user_opzioni, proprieta, pazienti, users CASCADE;
DROP SEQUENCE IF EXISTS allegati_id_seq;

CREATE TABLE users (
    userid varchar(16) PRIMARY KEY,
    cognome varchar(60) NOT NULL,
    nome varchar(60) NOT NULL,
    password varchar(60),
    codice_fiscale varchar(16),
    rrsnet_username varchar(60),
    rrsnet_password varchar(120),
    tipo int NOT NULL DEFAULT 0,
    cloud_abilitato boolean NOT NULL DEFAULT false
);

CREATE TABLE pazienti (
    codice varchar(16) PRIMARY KEY,
    cognome varchar(60) NOT NULL,
    nome varchar(60) NOT NULL,
    codice_fiscale varchar(16),
    data_nascita date,
    livello_privacy int NOT NULL DEFAULT 0,
    id_titolare varchar(16) REFERENCES users(userid)
);

CREATE TABLE user_opzioni (
    userid varchar(16) NOT NULL DEFAULT '',
    opzione varchar(120) NOT NULL,
    valore text,
    ordine int NOT NULL DEFAULT 0
);

CREATE TABLE proprieta (
    regione varchar(60) NOT NULL DEFAULT '',
    chiave varchar(120) NOT NULL,
    valore text,
    PRIMARY KEY (regione, chiave)
);

CREATE TABLE cart_accert (id varchar(16) PRIMARY KEY, codice_paziente varchar(16) NOT NULL, data_registrazione timestamp, nome varchar(120));
CREATE TABLE cart_certif (id varchar(16) PRIMARY KEY, codice_paziente varchar(16) NOT NULL, data_registrazione timestamp, nome varchar(120));
CREATE TABLE cart_descriz (id varchar(16) PRIMARY KEY, codice_paziente varchar(16) NOT NULL, data_open timestamp, descrizione varchar(120));
-- piani terapeutici (tipo P) e concessioni (tipo C, con il piano in id_ppip)
CREATE TABLE cart_concessioni_pip (id varchar(16) PRIMARY KEY, codice_paziente varchar(16) NOT NULL, tipo char(1) NOT NULL,
    nome varchar(120), data_autorizzazione timestamp, id_ppip varchar(16));

-- una riga per pagina: id è l'allegato o l'elemento clinico collegato (tabella in riferimento);
-- le pagine dopo la prima hanno in annotazione l'id del fascicolo, la prima la nota; testo è l'id sul cloud
CREATE SEQUENCE allegati_id_seq START 5000;
CREATE TABLE allegati (
    progressivo serial PRIMARY KEY,
    id varchar(16) NOT NULL,
    codice_paziente varchar(16) NOT NULL,
    userid varchar(16),
    data_inserimento timestamp,
    nome_file varchar(255),
    riferimento varchar(40),
    annotazione text,
    pagina int NOT NULL DEFAULT 0,
    tipo int NOT NULL DEFAULT 0,
    testo text,
    titolo text
);
