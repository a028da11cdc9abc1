-- Example data for the stand-in database. @WMDATA@ is replaced with the attachments' main path.
INSERT INTO users VALUES
 ('MED1', 'Rossi', 'Mario', 'segreto', 'RSSMRA70A01H501U', 'mrossi', 'cnJzcHdk', 0, true),
 ('MED2', 'Bianchi', 'Anna', 'anna', 'BNCNNA75B41F205X', NULL, NULL, 0, false);

INSERT INTO pazienti VALUES
 ('P001', 'Verdi', 'Giuseppe', 'VRDGPP50C10H501Z', '1950-03-10', 0, 'MED1'),
 ('P002', 'Neri', 'Lucia', 'NRELCU62D50H501K', '1962-04-10', 1, 'MED1'),
 ('P003', 'Gialli', 'Marco', NULL, '1980-07-01', 0, 'MED1'),
 ('P004', 'Blu', 'Carla', 'BLUCRL70E50F205Y', '1970-05-10', 0, 'MED2');

INSERT INTO user_opzioni (userid, opzione, valore, ordine) VALUES
 ('', 'PathAllegati', '@WMDATA@', 0),
 ('', 'PathAllegatiStorico', '@WMDATA@/storico', 1),
 ('MED1', 'ScanDpi', '100', 0),
 ('MED1', 'ScanColor', 'BN', 0),
 ('MED1', 'ScanSize', 'A4', 0),
 ('MED1', 'ScanDimension', '2', 0),
 ('MED1', 'ScanRetro', '0', 0);

INSERT INTO cart_accert VALUES ('A1', 'P001', '2026-03-10 09:00', 'Emocromo completo');
INSERT INTO cart_certif VALUES ('C1', 'P001', '2026-04-02 10:30', 'Certificato di malattia');
INSERT INTO cart_descriz VALUES ('D1', 'P001', '2025-11-20 11:00', 'Ipertensione arteriosa');
INSERT INTO cart_concessioni_pip VALUES
 ('T1', 'P001', 'P', 'Piano terapeutico statine', '2026-01-15 08:00', NULL),
 ('K1', 'P001', 'C', NULL, '2026-02-01 08:00', 'T1');

INSERT INTO allegati (id, codice_paziente, userid, data_inserimento, nome_file, riferimento, annotazione, pagina, tipo) VALUES
 ('1001', 'P001', 'MED1', '2026-05-10 10:00', 'referto.txt', NULL, 'Referto della visita', 0, 0),
 ('1003', 'P001', 'MED1', '2026-05-09 10:00', 'referto.txt', NULL, 'Copia del referto', 0, 0),
 ('1002', 'P001', 'MED1', '2026-05-05 09:00', 'scan_1002_0.png', NULL, 'Ecografia addome', 0, 1),
 ('1002', 'P001', 'MED1', '2026-05-05 09:00', 'scan_1002_1.png', NULL, '1002', 1, 1),
 ('1002', 'P001', 'MED1', '2026-05-05 09:00', 'scan_1002_2.png', NULL, '1002', 2, 1),
 ('A1', 'P001', 'MED1', '2026-03-11 12:00', 'emocromo.pdf', 'cart_accert', 'Esito emocromo', 0, 0),
 ('C1', 'P001', 'MED1', '2026-04-02 12:00', 'certificato.rtf', 'cart_certif', 'Certificato firmato', 0, 0),
 ('D1', 'P001', 'MED1', '2025-11-21 12:00', 'pressione.png', 'cart_descriz', 'Diario pressorio', 0, 1),
 ('T1', 'P001', 'MED1', '2026-01-16 12:00', 'piano.txt', 'cart_concessioni_pip', 'Piano statine', 0, 0),
 ('K1', 'P001', 'MED1', '2026-02-02 12:00', 'autorizzazione.txt', 'cart_concessioni_pip', 'Autorizzazione ASL', 0, 0),
 ('1004', 'P001', 'MED1', '2026-06-01 08:00', 'lettera.html', NULL, 'Lettera di dimissione', 0, 0),
 ('1005', 'P001', 'MED1', '2026-06-15 08:00', 'dati.xyz', NULL, 'Dati strumentali', 0, 0),
 ('2001', 'P002', 'MED1', '2026-05-20 08:00', 'privato.txt', NULL, 'Paziente con privacy', 0, 0),
 ('3001', 'P003', 'MED1', '2026-05-21 08:00', 'senzacf.txt', NULL, 'Paziente senza codice fiscale', 0, 0),
 ('4001', 'P004', 'MED2', '2026-05-22 08:00', 'bianchi.txt', NULL, 'Allegato di un altro medico', 0, 0);

-- a patient with 55 attachments: two pages in the list
INSERT INTO pazienti VALUES ('P005', 'Viola', 'Paolo', 'VLIPLA60A01H501W', '1960-01-01', 0, 'MED1');
INSERT INTO allegati (id, codice_paziente, userid, data_inserimento, nome_file, riferimento, annotazione, pagina, tipo)
SELECT (6000 + n)::text, 'P005', 'MED1', timestamp '2026-01-01 08:00' + n * interval '1 day', 'serie_' || n || '.txt', NULL, 'Allegato ' || n, 0, 0
FROM generate_series(1, 55) AS n;
