#!/usr/bin/python3
"""Local SMTP server for the mail tests: a stand-in for the application's mail server.

Runs Debian's aiosmtpd on 127.0.0.1:25 with STARTTLS (TLS 1.0 allowed, as Mono's SmtpClient speaks it),
AUTH for one user and password, and its Mailbox handler writing every message into a maildir.

    /usr/bin/python3 stubs/smtp/server.py MAILDIR USER PASSWORD CERT.pem KEY.pem
"""
import signal
import ssl
import sys

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

maildir, user, password, cert, key = sys.argv[1:6]

context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.minimum_version = ssl.TLSVersion.TLSv1
context.set_ciphers("DEFAULT:@SECLEVEL=0")
context.load_cert_chain(cert, key)


def authenticator(server, session, envelope, mechanism, auth_data):
    # handled=False makes aiosmtpd answer a refusal with 535.
    return AuthResult(success=auth_data.login == user.encode() and auth_data.password == password.encode(), handled=False)


signal.pthread_sigmask(signal.SIG_BLOCK, [signal.SIGTERM, signal.SIGINT])
controller = Controller(Mailbox(maildir), hostname="127.0.0.1", port=25, tls_context=context,
                        auth_required=True, authenticator=authenticator)
controller.start()
signal.sigwait([signal.SIGTERM, signal.SIGINT])
controller.stop()
