# Stands for the studio's mail relay that UserFeedback sends to: Debian's python3-aiosmtpd on
# 127.0.0.1, STARTTLS required, then AUTH with the given user and password. At start it makes a
# self-signed certificate for 127.0.0.1 and localhost at $SSL_CERT_FILE (the file the program trusts
# through that variable) and keeps each mail it accepts in the Maildir MAILDIR (new/ holds one file
# a mail). Prints "smtp: ready" once it listens.
# Usage: SSL_CERT_FILE=... /usr/bin/python3 stubs/Smtp/smtp_server.py MAILDIR PORT USER PASSWORD
import os, ssl, subprocess, sys, time
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

maildir, port, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4]
cert = os.environ["SSL_CERT_FILE"]
os.makedirs(os.path.dirname(os.path.abspath(cert)), exist_ok=True)
subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2", "-subj", "/CN=localhost",
                "-addext", "subjectAltName=DNS:localhost,IP:127.0.0.1", "-keyout", cert + ".key", "-out", cert],
               check=True, capture_output=True)
context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
context.load_cert_chain(cert, cert + ".key")


def authenticate(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=auth_data.login == user.encode() and auth_data.password == password.encode(), handled=False)


class Relay(Controller):
    def factory(self):
        smtp = super().factory()
        # SASL mechanism names are case-insensitive; this aiosmtpd release matches them exactly, and
        # .NET's SmtpClient sends "AUTH login".
        smtp._auth_methods["login"] = smtp._auth_methods["LOGIN"]
        return smtp


Relay(Mailbox(maildir), hostname="127.0.0.1", port=port, tls_context=context, require_starttls=True,
           authenticator=authenticate, auth_required=True).start()
print("smtp: ready on 127.0.0.1:%d" % port, flush=True)
while True:
    time.sleep(3600)
