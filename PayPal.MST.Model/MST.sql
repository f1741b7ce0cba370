-- Schema of the model and of the admin area (PostgreSQL). Safe to run again: it creates what is
-- missing and adds the seed rows whose key is not there yet.
CREATE TABLE IF NOT EXISTS "Configuracao" (
    "Id" serial PRIMARY KEY,
    "Codigo" text NOT NULL,
    "Descricao" text NOT NULL,
    "Valor" text NOT NULL
);

CREATE TABLE IF NOT EXISTS "Usuario" (
    "Id" serial PRIMARY KEY,
    "IdFacebook" text NOT NULL,
    "Nome" text NOT NULL,
    "Email" text NOT NULL,
    "CPF" text NULL,
    "Telefone" text NULL,
    "Frase" text NOT NULL,
    "ImagemGerada" text NOT NULL,
    "Status" smallint NOT NULL,
    "DataCadastro" timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS "AdminUser" (
    "Id" serial PRIMARY KEY,
    "Name" text NOT NULL,
    "Login" text NOT NULL UNIQUE,
    "Password" text NOT NULL,
    "Active" boolean NOT NULL DEFAULT true,
    "AccessCount" integer NOT NULL DEFAULT 0,
    "AccessLastDate" timestamp NULL
);

CREATE TABLE IF NOT EXISTS "Idioma" (
    "Id" serial PRIMARY KEY,
    "Nome" text NOT NULL,
    "Sigla" text NOT NULL
);

INSERT INTO "Configuracao" ("Codigo", "Descricao", "Valor")
SELECT * FROM (VALUES
    ('Momento', 'Momento do concurso: 1, 2 ou 3', '1'),
    ('FacebookAppID', 'Id do aplicativo no Facebook', '100200300'),
    ('FacebookAppSecret', 'Chave secreta do aplicativo no Facebook', 'segredo-do-app'),
    ('FacebookAppNome', 'Nome do post no mural', 'Concurso Cultural'),
    ('FacebookAppCaption', 'Legenda do post no mural', 'Eu participei do concurso cultural'),
    ('FacebookAppMensagem', 'Mensagem do post no mural', 'Veja o meu cartaz!'),
    ('FacebookAppLink', 'Link do post no mural', 'http://localhost:8080/'),
    ('FacebookAppURL', 'Endereço do site, sem a barra final', 'http://localhost:8080')
) AS novo ("Codigo", "Descricao", "Valor")
WHERE NOT EXISTS (SELECT 1 FROM "Configuracao" c WHERE c."Codigo" = novo."Codigo");

INSERT INTO "AdminUser" ("Name", "Login", "Password")
SELECT 'Administrador', 'admin', 'admin'
WHERE NOT EXISTS (SELECT 1 FROM "AdminUser");

INSERT INTO "Idioma" ("Nome", "Sigla")
SELECT * FROM (VALUES ('Português', 'pt-BR'), ('English', 'en-US')) AS novo ("Nome", "Sigla")
WHERE NOT EXISTS (SELECT 1 FROM "Idioma");
